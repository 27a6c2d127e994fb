using System;
using System.Collections.Generic;
using System.Linq;

using Elravo.Common.Descriptor.Device;
using Elravo.Common.Descriptor.BaseFunc;
using Elravo.Common.Descriptor.Element;
using Elravo.Common.Descriptor.Application;
using Elravo.Common.Log;
using Elravo.UI.Core.Services;

using Microsoft.Win32;


namespace Elravo.UI.Wpf.PushScan
{
    /// <summary>
    /// This class analyzes the command received from an application of the windows.
    /// </summary>
    public class PushScanCommandInfo
    {
        /// <summary>
        /// The option of the event specification.
        /// </summary>
        private const string stiEventOption = "/StiEvent:";

        /// <summary>
        /// The option of the device specification.
        /// </summary>
        private const string stiDeviceOption = "/StiDevice:";

        /// <summary>
        /// GUID of Image event.
        /// </summary>
        private const string imageGuid = "{a6c5a715-8c6e-11d2-977a-0000f87a926f}";

        /// <summary>
        /// GUID of File event.
        /// </summary>
        private const string fileGuid = "{fc4767c1-c8b3-48a2-9cfa-2e90cb3d3590}";

        /// <summary>
        /// GUID of OCR event.
        /// </summary>
        private const string ocrGuid = "{9d095b89-37d6-4877-afed-62a297dc6dbe}";

        /// <summary>
        /// GUID of Email event.
        /// </summary>
        private const string emailGuid = "{c686dcee-54f2-419e-9a27-2fc7f2e98f9e}";


        // Registry keys for getting connection information from WIA
        /// <summary>
        /// The parent key for inspecting registry values to get connection type.
        /// </summary>
        private const string registryDevicesParentKey = @"SYSTEM\CurrentControlSet\Control\Class\";

        /// <summary>
        /// Registry key for checking status of USB serial number detection.
        /// </summary>
        private const string registryUsbFlags = @"SYSTEM\CurrentControlSet\Control\usbflags";


        private const string resistryValueNameMatchingDeviceId = "MatchingDeviceId";

        private const string registryKeyDeviceData = @"\DeviceData";

        /// <summary>
        /// Node name value under DeviceName key
        /// </summary>
        private const string registryValueNameNodeName = "DeviceNodeName";

        /// <summary>
        /// IP address value under DeviceName key
        /// </summary>
        private const string registryValueNameIpAddr = "DeviceIpAddr";

        private const string matchingDeviceIdUsb = "usb";

        private const string matchingDeviceIdVid = "vid_";

        private const string matchingDeviceIdPid = "pid_";

        private const string registryValueNameDeviceId = "DeviceID";

        private const string registryImageRootKey = @"SYSTEM\CurrentControlSet\Control\Class\{6BDD1FC6-810F-11D0-BEC7-08002BE2092F}";

        // usbflags values
        private const string registryValueNameGlobalSer = "GlobalDisableSerNumGen";
        /// <summary>
        /// VID and PID are formatted as four uppercase hex digits each, for example 0x04B8 and
        /// 0x0110 give "IgnoreHWSerNum04B80110".
        /// </summary>
        private const string registryValueNameIndivisualSerFormat = "IgnoreHWSerNum{0:X4}{1:X4}";


        #region Public Properties
        /// <summary>
        /// The information of the device acquired from the PushScan command option.
        /// </summary>
        public DeviceInfoCapability DeviceInfo { get; private set; }

        /// <summary>
        /// A push scan setting information of the device.
        /// </summary>
        public PushScanSettingInfo DeviceDefaultPushScanSettingInfo { get; private set; }

        /// <summary>
        /// The push scan event type.
        /// </summary>
        public PushScanSettingInfo.Types.ScanKeyType Event { get; private set; }
        #endregion


        #region Public Methods
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="pushScanEventCommandOption">Push scan event command option.</param>
        public PushScanCommandInfo(string pushScanEventCommandOption)
        {
            LogOutput.GetInstance().WriteAsync(LogOutput.Event.StartExecute, $"CommandOption", LogOutput.Console, null, LogOutput.ObjectContainer(pushScanEventCommandOption)).Wait();

            // Parse parameter.
            string[] args = pushScanEventCommandOption.Split(' ', ',');

            // It should have at least 2 arguments, event GUID and device ID.
            if (args.Length < 2)
            {
                // Throw argument exception.
                throw new ArgumentException("Bad command params.");
            }

            // First argument should be event GUID.
            string eventGuid = null;
            // Second argument should be device ID.
            string deviceId = null;

            // Analize argument
            foreach (string arg in args)
            {
                // The prefix match is case sensitive. An option written as "/stievent:" would be
                // ignored, which would lead to the missing-argument exception below.
                if (arg.StartsWith(stiEventOption))
                {
                    // Obtain event GUID.
                    eventGuid = GetID(arg, ':');
                }
                else if (arg.StartsWith(stiDeviceOption))
                {
                    // Obtain device ID.
                    deviceId = GetID(arg, ':');
                }
                // Other parameter is ignored.
            }

            // Check if arguments are complete.
            if ((eventGuid == null) || (deviceId == null))
            {
                // Throw argument exception.
                throw new ArgumentException("Bad command params.");
            }

            LogOutput.GetInstance().WriteAsync(LogOutput.Event.StartExecute, $"eventGuid/deviceId", LogOutput.Console, null, LogOutput.ObjectContainer(eventGuid, deviceId)).Wait();

            // Convert arguments to expected data type.
            Event = ConvertStringToScanKeyType(eventGuid);
            // The event is converted first. An unknown GUID therefore throws before any registry
            // lookup is done.
            DeviceInfo = ConvertStringToDeviceInfoCapability(deviceId);
        }

        /// <summary>
        /// Creates device default push scan setting information.
        /// </summary>
        public void CreateDeviceDefaultPushScanSettingInfo()
        {
            // Create tentative device default push scan setting information.
            DeviceDefaultPushScanSettingInfo = CreateDeviceDefaultPushScanSettingInfo(DeviceInfo);
        }

        /// <summary>
        /// Gets push scan command information.
        /// </summary>
        /// <param name="pushScanEventCommandOption">Command option of Push Scan.</param>
        /// <returns>
        /// The information about the Push scan.
        /// </returns>
        public static PushScanCommandInfo GetPushScanCommandInfo(string pushScanEventCommandOption)
        {
            // Create command information
            return new PushScanCommandInfo(pushScanEventCommandOption);
        }
        #endregion


        #region Protected Methods
        /// <summary>
        /// Gets the device connection information.
        /// </summary>
        /// <param name="deviceId">Device ID of an user specified device.</param>
        /// <returns>
        /// The device information.
        /// </returns>
        protected virtual DeviceInfoCapability ConvertStringToDeviceInfoCapability(string deviceId)
        {
            // Every failure is logged together with the device id and then passed on to the
            // caller. The finish log entry is written on both the success path and the failure
            // path.
            try
            {
                // Start searching matching DeviceID in Control\Class\{6BDD1FC6-810F-11D0-BEC7-08002BE2092F} 
                LogOutput.GetInstance().WriteAsync(LogOutput.Event.StartExecute, $"PushScanCommandInfo", LogOutput.Console).Wait();
                LogOutput.GetInstance().WriteAsync(LogOutput.Event.RequiredValue, $"DeviceID of WIA Device", LogOutput.FileWithoutSend, null, LogOutput.ObjectContainer(deviceId)).Wait();

                // Start searching registry candidates form deviceId
                List<RegistryKey> regKeys = GetTargetCandidates(deviceId);

                // Check if the device is found
                if (regKeys.Count == 0)
                {
                    // Throw argument exeception.
                    throw new ArgumentException("Specified device has not been found in this PC. Please check if driver installation is successfully complete.");
                }

                try
                {
                    // Check MatchingDeviceId value for this device
                    foreach (var regKey in regKeys)
                    {
                        // Check MatchingDeviceId value
                        string matchingDeviceId = regKey.GetValue(resistryValueNameMatchingDeviceId) as string;
                        LogOutput.GetInstance().WriteAsync(LogOutput.Event.RequiredValue, $"Registry Value of MatchingDeviceId", LogOutput.FileWithoutSend, null, LogOutput.ObjectContainer(matchingDeviceId)).Wait();

                        // Prepare container for device ID
                        int vendorId = -1;
                        int productId = -1;
                        string nodeName = "";

                        bool isWirelessDevice = false;

                        // The check for "usb" is case sensitive. Any key whose MatchingDeviceId is
                        // empty, null or lacks the lowercase "usb" is handled as a network device.
                        if (!string.IsNullOrEmpty(matchingDeviceId) && matchingDeviceId.Contains(matchingDeviceIdUsb))
                        {
                            // USB device. Get VID and PID from ID
                            LogOutput.GetInstance().WriteAsync(LogOutput.Event.RequiredValue, $"Check USB Device", LogOutput.FileWithoutSend).Wait();

                            // A MatchingDeviceId is split on '&' and '\' so that the "vid_" and
                            // "pid_" parts become separate tokens.
                            string[] ids = matchingDeviceId.Split('&', '\\');
                            string vendorIdString = null;
                            string productIdString = null;
                            foreach (string id in ids)
                            {
                                if (id.StartsWith(matchingDeviceIdVid))
                                {
                                    vendorIdString = GetID(id, '_');
                                }
                                else if (id.StartsWith(matchingDeviceIdPid))
                                {
                                    productIdString = GetID(id, '_');
                                }
                            }

                            // A USB id missing either part cannot be matched by VID/PID, so this
                            // key is skipped rather than failing the whole search.
                            if ((vendorIdString == null) || (productIdString == null))
                            {
                                // This regkey is not valid
                                continue;
                            }

                            LogOutput.GetInstance().WriteAsync(LogOutput.Event.RequiredValue, $"Vendor ID/Product ID", LogOutput.FileWithoutSend, null, LogOutput.ObjectContainer(vendorIdString, productIdString)).Wait();
                            // These parse as hexadecimal without a "0x" prefix. Text that is not
                            // hex throws FormatException, which ends the search for every key, not
                            // only this one.
                            vendorId = int.Parse(vendorIdString, System.Globalization.NumberStyles.AllowHexSpecifier);
                            productId = int.Parse(productIdString, System.Globalization.NumberStyles.AllowHexSpecifier);
                        }
                        else
                        {
                            // Wireless Device. Get IP address in DeviceData sub key
                            LogOutput.GetInstance().WriteAsync(LogOutput.Event.RequiredValue, $"Check Network Device", LogOutput.FileWithoutSend).Wait();

                            isWirelessDevice = true;

                            // OpenSubKey returns null when DeviceData is absent. The following
                            // GetValue call then throws, and that ends the whole search.
                            using (RegistryKey deviceDataKey = regKey.OpenSubKey("DeviceData"))
                            {
                                nodeName = deviceDataKey.GetValue(registryValueNameNodeName) as string;
                                LogOutput.GetInstance().WriteAsync(LogOutput.Event.RequiredValue, $"Registry Value of DeviceNodeName", LogOutput.FileWithoutSend, null, LogOutput.ObjectContainer(nodeName)).Wait();
                                // The IP address is used only when the node name is empty. A key
                                // with neither value is skipped.
                                if (string.IsNullOrEmpty(nodeName))
                                {
                                    // Try to get ip address
                                    nodeName = deviceDataKey.GetValue(registryValueNameIpAddr) as string;
                                    LogOutput.GetInstance().WriteAsync(LogOutput.Event.RequiredValue, $"Registry Value of DeviceIpAddr", LogOutput.FileWithoutSend, null, LogOutput.ObjectContainer(nodeName)).Wait();

                                    if (string.IsNullOrEmpty(nodeName))
                                    {
                                        // Node name or ip address was not found at this registry key
                                        continue;
                                    }
                                }
                            }
                        }

                        // Search DeviceContext started from DeviceInfoCapability with nodename or ip address
                        DeviceInfoCapability deviceInfo = null;
                        foreach (var deviceContext in ApplicationService.Instance.DeviceManager.DeviceHistoryList)
                        {
                            var devici = deviceContext.DeviceInfoCapability;
                            LogOutput.GetInstance().WriteAsync(LogOutput.Event.RequiredValue, $"DeviceInfoCapability", LogOutput.FileWithoutSend, null, LogOutput.ObjectContainer(devici)).Wait();


                            // Only network and USB records are compared; a record with any other
                            // interface is never chosen here, even if its ids happen to match.
                            if (devici.ConnectionInfo.Interface == ConnectionType.CtNetwork)
                            {
                                // For a network device, nodeName holds either the DeviceNodeName
                                // or, when that was empty, the DeviceIpAddr from the registry, so
                                // it is compared against both the stored node name and the stored
                                // IP address.
                                if (string.Equals(devici.ConnectionInfo.NodeName, nodeName) || string.Equals(devici.ConnectionInfo.IpAddress, nodeName))
                                {
                                    deviceInfo = devici;
                                    break;
                                }
                            }
                            else if (devici.ConnectionInfo.Interface == ConnectionType.CtUsb)
                            {
                                // For a USB device, vendorId and productId come from the
                                // hexadecimal digits in MatchingDeviceId, for example "vid_04b8"
                                // gives 0x04B8 = 1208. For a network entry both stay -1, so such
                                // an entry never matches a USB record.
                                if ((devici.ConnectionInfo.VendorId == vendorId) && (devici.ConnectionInfo.ProductId == productId))
                                {
                                    // Check if HW serial in USB is ignored
                                    if (IsHWSerialIgnoredOnEnvironment(vendorId, productId))
                                    {
                                        // In this case, multiple instance of connections exist and OS distinguishes them by adding serial value internally.
                                        // Need additional check to identify the right connection info.
                                        var currentDeviceContext = ApplicationService.Instance.DeviceManager.CurrentDevice;
                                        // With serial numbers ignored, the VID/PID pair alone
                                        // cannot tell identical scanners apart. The record is
                                        // accepted only when it is the current device, and without
                                        // a current device no USB record can match.
                                        if (currentDeviceContext == null)
                                        {
                                            continue;
                                        }
                                        var currentDevice = currentDeviceContext.DeviceInfoCapability;
                                        // Any other history entry with the same VID/PID is
                                        // skipped, and the search goes on to the next entry.
                                        if (!string.Equals(devici.UniqueId, currentDevice.UniqueId))
                                        {
                                            continue;
                                        }
                                    }

                                    deviceInfo = devici;
                                    break;
                                }
                            }
                        }

                        // Search for device connection information based on device search
                        if (deviceInfo == null)
                        {
                            // This is reached when no history entry matched. For a USB device the
                            // node name is still "", and for a network device the ids are still
                            // -1.
                            deviceInfo = ScanUtils.GetDeviceInfoByDeviceSearch(vendorId, productId, nodeName, isWirelessDevice);
                        }

                        // When nothing is found for this registry key, the next candidate key is
                        // tried. The exception below is thrown only after every candidate has
                        // failed.
                        if (deviceInfo != null)
                        {
                            // Returns this device capability
                            return deviceInfo;
                        }
                    }

                    // Means not found
                    throw new ArgumentException("Not supported device id. Cannot get the connection information.");
                }
                finally
                {
                    // Release regystry keys
                    foreach (var r in regKeys)
                    {
                        // The keys are opened by GetTargetCandidates and handed over to this
                        // method. They are released here whether a device is returned or an
                        // exception is thrown.
                        r.Dispose();
                    }
                }
            }
            catch (Exception e)
            {
                LogOutput.GetInstance().WriteAsync(LogOutput.Event.Exception, $"Exception with Device ID : {deviceId}", LogOutput.File, null, LogOutput.ObjectContainer(e)).Wait();
                // Rethrowing with "throw e" resets the exception's stack trace to this line. The
                // exception type is kept as it was, so callers still receive it.
                throw e;
            }
            finally
            {
                LogOutput.GetInstance().WriteAsync(LogOutput.Event.FinishExecute, $"PushScanCommandInfo", LogOutput.Console).Wait();
            }
        }

        /// <summary>
        /// The push scan setting information of the device with default values is created.
        /// </summary>
        /// <param name="deviceInfo">The device information.</param>
        /// <returns>
        /// The push scan setting information of the device.
        /// </returns>
        private PushScanSettingInfo CreateDeviceDefaultPushScanSettingInfo(DeviceInfoCapability deviceInfo)
        {
            try
            {
                // Create dummy scan capability
                ScanCapability dummyScanCapability = ScanUtils.CreateScanCapability(deviceInfo);
                if (dummyScanCapability != null)
                {
                    // The setting information of the device is acquired.
                    DefaultSettingService defaultSettingService = new DefaultSettingService();
                    ScanParam.Builder build;
                    // When the device has more than one default color tone, settings are taken
                    // after the preset is applied. Otherwise the current in-settings values are
                    // used.
                    if (dummyScanCapability.ColorToneDefaultCount > 1)
                    {
                        build = defaultSettingService.GetDefaultScanSettings(deviceInfo, new LocalizeService(), dummyScanCapability, PresetSettingType.AfterPreset, ScanMode.FirmDefinedSetting).ToBuilder();
                    }
                    else
                    {
                        build = defaultSettingService.GetDefaultScanSettings(deviceInfo, new LocalizeService(), dummyScanCapability, PresetSettingType.CurrentInSettings, ScanMode.FirmDefinedSetting).ToBuilder();
                    }

                    // PushScan is set for the scan parameter
                    build.SetIsPushScan(true);

                    // The return value is declared and a push scan setting information object is created
                    return PushScanSettingInfoExt.SetScanKeySettingList(PushScanSettingInfo.CreateBuilder().SetIsSetPushScan(true).Build(), build.Build(), dummyScanCapability, deviceInfo);
                }
                else
                {
                    // A null result means no capability could be built for the device. Callers
                    // must therefore accept a null DeviceDefaultPushScanSettingInfo.
                    return null;
                }
            }
            catch (Exception e)
            {
                // Error logging
                LogOutput.LogWriteAsync(LogOutput.Event.Exception, $"Unhandled exception {e.ToString()}", LogOutput.File).Wait();
            }

            // Any exception is logged and turned into a null result, so this method never throws.
            return null;
        }


        /// <summary>
        /// Gets the number (Id) from the string of "xxxx:ID".
        /// </summary>
        /// <param name="param">String containing an id.</param>
        /// <param name="separator">Separator character of parameter.</param>
        /// <returns>
        /// The target ID.
        /// </returns>
        private static string GetID(string param, char separator)
        {
            // Only the second piece is returned. "/StiDevice:X:Y" yields "X", and a value holding
            // a further separator is cut short at that point.
            string[] param_arr = param?.Split(separator);
            if (param_arr == null || param_arr.Length < 2)
            {
                // Throw argument exception.
                throw new ArgumentException("Bad command params.");
            }
            return param_arr[1];
        }

        /// <summary>
        /// Converts string type to ScanKeyType.
        /// </summary>
        /// <param name="eventGuid">Event GUID of event specifiction.</param>
        /// <returns>
        /// ScanKeyType.
        /// </returns>
        private PushScanSettingInfo.Types.ScanKeyType ConvertStringToScanKeyType(string eventGuid)
        {
            // GUID is case insensitive
            eventGuid = eventGuid.ToLower();

            // The case labels are lowercase constants, so lowering the input makes the comparison
            // ignore case. The braces must be present, because the GUID is compared as written.
            switch (eventGuid)
            {
                case imageGuid:
                    return PushScanSettingInfo.Types.ScanKeyType.Image;
                case fileGuid:
                    return PushScanSettingInfo.Types.ScanKeyType.File;
                case ocrGuid:
                    return PushScanSettingInfo.Types.ScanKeyType.OCR;
                case emailGuid:
                    return PushScanSettingInfo.Types.ScanKeyType.Email;
                default:
                    // Throw argument exception.
                    throw new ArgumentException("Unknown push scan event.");
            }
        }

        /// <summary>
        /// This returns only the first key whose DeviceID matches, and the caller must dispose it.
        /// When the root key is missing, rkC is null and GetSubKeyNames throws.
        /// </summary>
        private static RegistryKey FindRegKeyWithImagingRootQuery(string deviceId)
        {
            using (RegistryKey rkC = Registry.LocalMachine.OpenSubKey(registryImageRootKey, false))
            {
                foreach (string keyName in rkC.GetSubKeyNames())
                {
                    RegistryKey keyN = rkC.OpenSubKey(keyName);
                    if (keyN != null)
                    {
                        string foundDeviceId = keyN.GetValue(registryValueNameDeviceId) as string;
                        if (deviceId.Equals(foundDeviceId, StringComparison.InvariantCultureIgnoreCase))
                        {
                            // Dispose will be done by caller
                            return keyN;
                        }
                        else
                        {
                            // This is not target
                            keyN.Dispose();
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// This collects every subkey whose DeviceID matches while ignoring case, because the same
        /// device id can appear under more than one subkey. The caller owns the returned keys, and
        /// the list is empty when none match.
        /// </summary>
        private static List<RegistryKey> GetTargetCandidates(string deviceID)
        {
            List<RegistryKey> result = new List<RegistryKey>();

            using (RegistryKey rkC = Registry.LocalMachine.OpenSubKey(registryImageRootKey, false))
            {
                foreach (string keyName in rkC.GetSubKeyNames())
                {
                    // A subkey that cannot be opened or read is skipped, so one bad entry does not
                    // stop the rest from being checked.
                    try
                    {
                        RegistryKey keyN = rkC.OpenSubKey(keyName);
                        if (keyN != null)
                        {
                            string foundDeviceId = keyN.GetValue(registryValueNameDeviceId) as string;
                            if (deviceID.Equals(foundDeviceId, StringComparison.InvariantCultureIgnoreCase))
                            {
                                // Dispose will be done by caller
                                LogOutput.GetInstance().WriteAsync(LogOutput.Event.RequiredValue, "Registry Key for WIA Device", LogOutput.FileWithoutSend, null, LogOutput.ObjectContainer(keyN.ToString())).Wait();
                                result.Add(keyN);
                            }
                            else
                            {
                                // This is not target
                                keyN.Dispose();
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // Intentionally silenced error because this function explores all of sub keys.
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// A value counts as set only when it is stored as binary and its first byte is 1. Values
        /// of other registry types are read as null and treated as not set.
        /// </summary>
        private static bool IsHWSerialIgnoredOnEnvironment(int vendorID, int productID)
        {
            // OpenSubKey returns null when usbflags is absent, and the GetValue call after it
            // would then throw.
            using (RegistryKey rkC = Registry.LocalMachine.OpenSubKey(registryUsbFlags, false))
            {
                // Check GlobalDisableSerNumGen
                byte[] value = rkC.GetValue(registryValueNameGlobalSer) as byte[];
                if (value != null && value.Length > 0 && value[0] == 1)
                {
                    LogOutput.GetInstance().WriteAsync(LogOutput.Event.RequiredValue, "GlobalDisableSerNumGen is set", LogOutput.FileWithoutSend).Wait();
                    return true;
                }

                // Check IgnoreHWSerNum#####
                var regName = string.Format(registryValueNameIndivisualSerFormat, vendorID, productID);
                byte[] value2 = rkC.GetValue(regName) as byte[];
                if (value2 != null && value2.Length > 0 && value2[0] == 1)
                {
                    LogOutput.GetInstance().WriteAsync(LogOutput.Event.RequiredValue, $"{regName} is set", LogOutput.FileWithoutSend).Wait();
                    return true;
                }
            }

            return false;
        }
        #endregion
    }
}
