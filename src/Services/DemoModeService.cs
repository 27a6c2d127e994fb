/*
 * Supplies a demo device built from an XML file, either the path given to the constructor or
 * DemoConfigFileName next to the assembly that holds this class. GetDeviceInfo reads five values
 * through GetXmlDeviceElementInfo, which loads and searches the file again for each value. From
 * these values it builds a DeviceInfoCapability that supports scan and print. When the file is
 * absent or a required value is missing, GetDeviceInfo returns null.
 */
using Elravo.Common.Descriptor.Device;
using Elravo.Common.Descriptor.Element;
using Elravo.UI.Core.Services;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Elravo.UI.Wpf.Services
{
    public class DemoModeService : IDemoModeService
    {
        public static readonly string DemoConfigFileName = "elravo.demo.xml";
        static readonly string xmlElementDevice = "Device";
        static readonly string xmlElementDeviceDescription = "DeviceDescription";
        static readonly string xmlElementUniqueId = "UniqueId";
        static readonly string xmlElementModelName = "ModelName";
        static readonly string xmlElementInterface = "Interface";
        static readonly string xmlElementDeviceCategory = "DeviceCategory";

        /// <summary>
        /// Null when no path was given and the default file does not exist. File.Exists(null)
        /// returns false, so every lookup then yields null and no device is built.
        /// </summary>
        string configFilePath;

        /// <summary>
        /// A null or empty argument selects the default file beside the assembly.
        /// </summary>
        public DemoModeService(string configFilePath = null)
        {
            if (string.IsNullOrEmpty(configFilePath))
            {
                this.configFilePath = GetDemoConfigFilePath();
            }
            else
            {
                this.configFilePath = configFilePath;
            }
        }

        public DeviceInfoCapability GetDeviceInfo()
        {
            DeviceInfoCapability demoDevice = null;

            string nodeName = GetXmlDeviceElementInfo(xmlElementDeviceDescription);
            string ipAddress = GetXmlDeviceElementInfo(xmlElementUniqueId);
            string modelName = GetXmlDeviceElementInfo(xmlElementModelName);
            // Only the text "0" selects Wifi; any other value, or a missing Interface element,
            // gives Network. In the same way, DeviceCategory "0" means MFP and anything else means
            // Printer.
            ConnectionType ipConnectionType = GetXmlDeviceElementInfo(xmlElementInterface) == "0" ? ConnectionType.Wifi : ConnectionType.Network;
            DeviceInfoCapability.Types.DeviceCategory deviceCategory = GetXmlDeviceElementInfo(xmlElementDeviceCategory) == "0" ? DeviceInfoCapability.Types.DeviceCategory.MFP : DeviceInfoCapability.Types.DeviceCategory.Printer;
            // DeviceDescription, UniqueId and ModelName are all required, even though the Wifi
            // branch uses only the model name.
            if (string.IsNullOrEmpty(nodeName) == false && string.IsNullOrEmpty(ipAddress) == false && string.IsNullOrEmpty(modelName) == false)
            {
                if (ipConnectionType == ConnectionType.Network)
                {
                    // A network device carries the node name and the UniqueId value as its
                    // address.
                    var networkConnectionInfo = DeviceConnectionInfo.CreateBuilder()
                                .SetInterface(ipConnectionType)
                                .SetNodeName(nodeName)
                                .SetIpAddress(ipAddress).Build();
                    demoDevice = DeviceInfoCapability.CreateBuilder()
                                .SetConnectionInfo(networkConnectionInfo)
                                .AddSupportedFunctions(DeviceInfoCapability.Types.SupportFunction.DeviceScan)
                                .AddSupportedFunctions(DeviceInfoCapability.Types.SupportFunction.DevicePrint)
                                .SetCategory(deviceCategory)
                                .SetModelName(modelName).Build();
                }
                else
                {
                    // A Wifi device's connection info has only the interface type set.
                    var wifiConnectionInfo = DeviceConnectionInfo.CreateBuilder()
                            .SetInterface(ipConnectionType).Build();
                    demoDevice = DeviceInfoCapability.CreateBuilder()
                                .SetConnectionInfo(wifiConnectionInfo)
                                .AddSupportedFunctions(DeviceInfoCapability.Types.SupportFunction.DeviceScan)
                                .AddSupportedFunctions(DeviceInfoCapability.Types.SupportFunction.DevicePrint)
                                .SetCategory(deviceCategory)
                                .SetModelName(modelName).Build();
                }
            }

            return demoDevice;
        }
        /// <summary>
        /// Returns the trimmed text of targetElement, searched among the children of every Device
        /// element under the root. Single() needs exactly one match in the whole file, so zero or
        /// several matches throw, are swallowed and give null. XElement.Load sits outside the try,
        /// so a malformed or unreadable file throws to the caller.
        /// </summary>
        private string GetXmlDeviceElementInfo(string targetElement)
        {
            string elementVal = null;
            if (File.Exists(configFilePath))
            {
                XElement configFile = XElement.Load(configFilePath, LoadOptions.PreserveWhitespace);
                try
                {
                    elementVal = configFile.Elements(xmlElementDevice)
                                           .SelectMany(device => device.Elements(targetElement), (device, target) => target)
                                           .Single().Value;
                    elementVal = elementVal.Trim();
                }
                catch { }
            }
            return elementVal;
        }

        private string GetDemoConfigFilePath()
        {
            // Looks in the folder of the assembly containing this class, and uses the default file
            // only if it already exists there.
            string fullPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), DemoConfigFileName);
            if (File.Exists(fullPath) == false)
            {
                return null;
            }

            return fullPath;
        }
    }
}
