/*
 * Looks up installed printers through the WMI Win32_Printer class, running a fresh query on every
 * call. One method picks a driver name containing a device's model name; the other finds a printer
 * by exact name and treats it as networked unless its port name starts with "USB".
 */
using Elravo.Common.Descriptor.Device;
using Elravo.UI.Core.Services;
using System.Management;

namespace Elravo.UI.Wpf.Services
{
    public class InstalledPrinterService : IInstalledPrinterService
    {
        public string GetDriverName(DeviceInfoCapability devInfo)
        {
            foreach (ManagementBaseObject printer in GetWin32Printer())
            {
                string driverName = (string)printer["DriverName"];
                // Case-sensitive substring test; the first printer in WMI enumeration order wins,
                // and no match gives an empty string.
                if (driverName.Contains(devInfo.ModelName))
                {
                    return driverName;
                }
            }

            return string.Empty;
        }

        public (bool viaNetwork, string? viaUSBWSDNodename, string portname) GetIPAddressOrNodenameByFriendlyName(string friendlyName)
        {
            foreach (ManagementBaseObject printer in GetWin32Printer())
            {
                if (friendlyName == (string)printer["Name"])
                {
                    var portname = (string)printer["PortName"];
                    // The nodename element is always null here; a name with no match returns
                    // (false, null, null).
                    return (!portname.StartsWith("USB"), null, portname);
                }
            }

            return (false, null, null);
        }

        private ManagementObjectCollection GetWin32Printer()
        {
            return new ManagementObjectSearcher(new ObjectQuery("SELECT * FROM Win32_Printer")).Get();
        }
    }
}
