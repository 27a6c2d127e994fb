/*
 * Imports the registry data of an earlier status monitor install into this application and keeps
 * this application's own status monitor registrations under the current user's registry. The
 * confirm flow checks keys in HKLM and HKCU, reads import targets from the BrMfInfo subkeys and
 * asks the user in a modal dialog. After that, settings, driver entries and the offering file are
 * copied. Import then searches for each target on a background task while a progress indicator is
 * shown, and adds what it finds to the device manager. Register and IsRegistered work on the
 * iPSDeviceInfo sections, matching a device to local printer queues and registrations by MAC
 * address, serial number or WSD queue name. The view fields, the driver list and the import result
 * are instance state shared by these calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Microsoft.Win32;
using MvvmCross.Platform;
using Elravo.Common.Descriptor.Device;
using Elravo.Common.Descriptor.Element;
using Elravo.Common.DI;
using Elravo.Common.Error;
using Elravo.Common.Log;
using Elravo.Functions.Device;
using Elravo.Libraries.Common.Util;
using Elravo.UI.Core.Log;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.Util;
using Elravo.UI.Core.ValueObjects;
using Elravo.UI.Core.ViewModels;
using Elravo.UI.Wpf.Utils;
using Elravo.UI.Wpf.Views;


namespace Elravo.UI.Wpf.Services
{
    public class StatusMonitorImportService : IStatusMonitorImportService
    {
        /// <summary>
        /// Stays null until ShowImportConfirmUI opens the dialog, so the closes in
        /// CheckStatusMonitorDriver and DismissUI use null-conditional calls.
        /// </summary>
        private ConfirmStatusMonitorImportView confirmStatusMonitorImportView;
        /// <summary>
        /// Set only by Import on its success path, just before the summary dialog is shown;
        /// DismissUI closes it if it is still open.
        /// </summary>
        private StatusMonitorInformationView statusMonitorInformationView;
        private ErrorDialogManager errorDialogManager;
        /// <summary>
        /// Created by Import with Error set to true. Both Import and CopyOfferingFile set Error to
        /// false to mark a failure, and Import shows its error dialog when Error is false.
        /// </summary>
        private StatusMonitorImportResult<bool> _StatusMonitorImportResult;
        private const string REG_KEY_BROTHER
            = @"SOFTWARE\Brother";
        private const string REG_KEY_BROTHER_MFINFO
            = @"SOFTWARE\Brother\Brother MFL-Pro\BrMfInfo";
        private const string REG_KEY_BROTHER_IPS_DEVICE_INFO
            = @"SOFTWARE\Brother\iPS\iPSDeviceInfo";
        /// <summary>
        /// Browny02 holds the earlier install's data: the driver list under HKLM and the settings
        /// under HKCU. The Browny03 paths are where this class writes its own copies under HKCU.
        /// </summary>
        private const string REG_KEY_BROTHER_BROWNY02
            = @"SOFTWARE\Brother\Browny02";
        private const string REG_KEY_BROTHER_BROWNY03
            = @"SOFTWARE\Brother\Browny03";
        private const string REG_KEY_LIST_PATH
            = @"\DriverList\";
        private const string REG_KEY_DRIVER_LIST
            = @"SOFTWARE\Brother\Browny02\DriverList\";
        private const string REG_KEY_NEW_DRIVER_LIST
            = @"SOFTWARE\Brother\Browny03\DriverList\";
        private const string REG_KEY_SETTINGS_PATH
            = @"\Brother\Settings";
        private const string REG_KEY_SETTINGS
            = @"SOFTWARE\Brother\Browny02\Brother\Settings";
        private const string REG_KEY_NEW_SETTINGS
            = @"SOFTWARE\Brother\Browny03\Brother\Settings";
        private const string OFFERING_PATH
            = @"\Brother\StatusMonitor";
        private const string OFFERING_FILE
            = @"\OfferingInformation.dat";
        private const string REG_KEY_STATUS_MONITOR
            = @"SOFTWARE\Brother\Browny03\Brother\StatusMonitor";
        private const string REG_KEY_STATUS_MONITOR_IMPORT
            = @"EnableStatusMonitorImport";
        private const string REG_KEYNAME_NOTIFICATION_AGREE = "AgreeReceiveNotification";
        private const string REG_KEYNAME_SEND_LOGS_AGREE = "AgreeSendLogs";
        /// <summary>
        /// Read once, when the class is first used; CopyOfferingFile builds the source path of the
        /// offering file from it.
        /// </summary>
        private static string PROGRAMDATA_DIR = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

        /// <summary>
        /// Returns true only when import data exists and the user chose to continue in the modal
        /// dialog. Every other path returns false, and callers treat that as a new install.
        /// </summary>
        public bool ShowImportConfirmUI()
        {
            // 必須データが存在しない場合は新規インストール
            if (!IsStatusMonitorRegistryExit()) return false;

            // 対象データが存在しない場合は新規インストール
            if (!GetImportTargets().Any()) return false;

            var dialogViewModel = new StatusMonitorImportDialogViewModel(this);
            confirmStatusMonitorImportView = new ConfirmStatusMonitorImportView
            {
                DataContext = dialogViewModel
            };
            // Reset before the dialog opens, because the value is read only after ShowDialog
            // returns, and WPF's ShowDialog blocks until the window closes.
            dialogViewModel.IsContinue = false;

            // Set to Error before the dialog opens, so it stays Error unless something run while
            // the dialog is open changes it.
            SetupLogInformation.Instance.StatusMonitorResult = SectionResult.Error;
            confirmStatusMonitorImportView.ShowDialog();
            LogOutput.GetInstance().WriteAsync(LogOutput.Event.Start, "Status monitor import confirm dialog");
            if (!dialogViewModel.IsContinue) return false;

            return true;
        }





        /// <summary>
        /// Replaced, not appended to, by the background task in CheckStatusMonitorDriver; it holds
        /// only the driver names whose model the device table supports.
        /// </summary>
        private List<string> _driverList = new List<string>();
        /// <summary>
        /// Starts the driver scan on a worker thread and, on the calling thread, copies the old
        /// Browny02 settings into Browny03. It also maps the known DWORD values onto this
        /// application's notification settings and saves them.
        /// </summary>
        public void CheckStatusMonitorDriver()
        {
            // Runs in parallel with the settings copy below and is not awaited, so the method can
            // return before the scan has finished.
            Task.Run(() =>
            {
                _driverList = GetDriverListFromRegistry(true);
                if (_driverList.Count <= 0)
                {
                    // Closing a WPF window has to happen on the UI thread. BeginInvoke queues the
                    // close without waiting, so the confirm dialog closes when no supported driver
                    // is found.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        confirmStatusMonitorImportView?.Close();
                    }), Array.Empty<object>());
                }
            });
            // HKCU Browny02 settings. When the key is missing the method returns early, so no
            // settings are copied and the two consent flags below are not written.
            using var key = Registry.CurrentUser.OpenSubKey(REG_KEY_SETTINGS);
            LogOutput.GetInstance().WriteAsync(LogOutput.Event.Start, "Status monitor import settings");
            if (key == null) return;

            // The settings are loaded through the XML setting store service and saved once, by
            // si.Save, after all values have been read.
            var si = new ApplicationSettingService(Mvx.Resolve<ISettingStoreToXMLService>());
            var ns = si.AppSetting.NotificationSetting;
            foreach (string name in key.GetValueNames())
            {
                var value = key.GetValue(name);
                // Every value is copied to Browny03 as it is, whatever its type. Only values that
                // arrive as int, that is REG_DWORD, are mapped onto the notification settings
                // below.
                SetRegistryValue(REG_KEY_NEW_SETTINGS, name, value);
                {
                    if (value is int val)
                    {
                        switch (name)
                        {
                            case "ShowSTM":
                                // 2 turns device error notification off. 1 turns it on with
                                // WheneverOccurs. Any other number, for example 0, turns it on
                                // with DuringPrinting.
                                ns.IsNotifyDeviceError = val != 2;
                                ns.DeviceErrorDisplayCondition = val == 1 ? NotificationSetting.DisplayConditions.WheneverOccurs
                                                                          : NotificationSetting.DisplayConditions.DuringPrinting;
                                break;
                            case "Alarm":
                                // 2 gives Note, 1 gives Chime, and 0 or any unknown value gives
                                // None.
                                ns.Sound = val == 2 ? NotificationSetting.Sounds.Note
                                         : val == 1 ? NotificationSetting.Sounds.Chime
                                         : val == 0 ? NotificationSetting.Sounds.None
                                         : NotificationSetting.Sounds.None;
                                break;
                            case "WarningNotificationTiming":
                                // 3 gives Repeat24Hours, 2 gives Once, 1 gives Repeat12Hours and 0
                                // gives NoReminder; any other value falls back to Once, so 7 gives
                                // Once.
                                ns.WarningReminder = val == 3 ? NotificationSetting.WarningReminders.Repeat24Hours
                                                   : val == 2 ? NotificationSetting.WarningReminders.Once
                                                   : val == 1 ? NotificationSetting.WarningReminders.Repeat12Hours
                                                   : val == 0 ? NotificationSetting.WarningReminders.NoReminder
                                                   : NotificationSetting.WarningReminders.Once;
                                break;
                            case "TroubleAuto":
                                // This and the next two switches are on only for the exact value
                                // 1; 0, 2 or any other number turns them off.
                                ns.IsAutomaticallyOpenFAQ = (val == 1);
                                break;
                            case "EnableOfflineChecker":
                                ns.IsAutoRepairConnection = (val == 1);
                                break;
                            case "EnablePrintFinishNotice":
                                ns.IsNotifyPrintResult = (val == 1);
                                break;
                            case "PrintFinishNoticeDisplayTime":
                                // Values are read as seconds: 10 gives Ten, 5 gives Five and 0
                                // gives InfinityTime, while anything else, for example 30, gives
                                // Five.
                                ns.PrintResultDisplayDuration =
                                  (val == 10) ? NotificationSetting.DisplayDurations.Ten :
                                  (val == 5 ) ? NotificationSetting.DisplayDurations.Five :
                                  (val == 0 ) ? NotificationSetting.DisplayDurations.InfinityTime :
                                                NotificationSetting.DisplayDurations.Five;
                                break;
                        }
                    }
                }
            }
            si.Save();

            // Written after the loop, so both consent flags end as 0 even if the old settings held
            // values with the same names.
            SetRegistryValue(REG_KEY_NEW_SETTINGS, REG_KEYNAME_NOTIFICATION_AGREE, 0);
            SetRegistryValue(REG_KEY_NEW_SETTINGS, REG_KEYNAME_SEND_LOGS_AGREE, 0);
            LogOutput.GetInstance().WriteAsync(LogOutput.Event.End, "Status monitor import settings");
        }



        /// <summary>
        /// Copies the offering file from the earlier install into this application's offering
        /// directory. It then re-encrypts the file in place through IOfferingCapability. Nothing
        /// happens when the source file does not exist.
        /// </summary>
        public void CopyOfferingFile()
        {
            LogOutput.GetInstance().WriteAsync(LogOutput.Event.Start, "Status monitor import Offering File");

            IDataStoreService _dataStoreService = Mvx.Resolve<IDataStoreService>();
            IFileService _fileService           = Mvx.Resolve<IFileService>();

            // Same path as PROGRAMDATA_DIR + OFFERING_PATH + OFFERING_FILE.
            var from = PROGRAMDATA_DIR + @"\Brother\StatusMonitor" + @"\OfferingInformation.dat";
            if (File.Exists(from))
            {
                var to = _dataStoreService.GetOfferingDirectory().Path + OFFERING_FILE;
                // Overwrites any existing file. A false result marks the shared import result as
                // failed but does not stop the steps below.
                var result = _fileService.Copy(from, to, true);
                if (!result.Value) {
                    _StatusMonitorImportResult.Error = false;
                }

                var es = RDI.Resolve<IEncryptionService>();

                // The transformed bytes go to a ".temp" file beside the destination, and that file
                // is the input of the re-encryption call.
                string encryptFile = to + ".temp";

                // 暗号化ファイルコピー
                var sourceBytes = File.ReadAllBytes(to);
                // Each byte is XORed with the constant, and the cast back to byte keeps the low
                // eight bits of each result.
                for (int index = 0; index < sourceBytes.Length; index++) {
                    sourceBytes[index] = (byte)(sourceBytes[index] ^ 0x04F9);
                }
                File.WriteAllBytes(encryptFile, sourceBytes);
                // The copied file is removed so that StatusMonitorOfferingReEncrypt can write the
                // final file at the same path from the temp file.
                File.Delete(to);

                // A false return marks the shared import result as failed, the same way a failed
                // copy does.
                var result2 = Mvx.Resolve<IOfferingCapability>().StatusMonitorOfferingReEncrypt(encryptFile, to);
                if (!result2) {
                    _StatusMonitorImportResult.Error = false;
                }
            }
            LogOutput.GetInstance().WriteAsync(LogOutput.Event.End, "Status monitor import Offering File");
        }




        /// <summary>
        /// Returns the subkey names of HKLM Browny02 DriverList in registry enumeration order, or
        /// an empty list when that key is missing. With the flag set, only models the device table
        /// supports are kept.
        /// </summary>
        private List<string> GetDriverListFromRegistry(bool only_IPS_Supported)
        {
            LogOutput.GetInstance().WriteAsync(LogOutput.Event.Start, "Status monitor import driver list from registry");
            var result = new List<string>();
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(REG_KEY_DRIVER_LIST))
            {
                if (key != null)
                {
                    var deviceTableService = Mvx.Resolve<IDeviceTableService>();
                    foreach (string keyName in key.GetSubKeyNames())
                    {
                        // A model registered multi times include " Printer".
                        // So we remove the " Printer" to get the original ModelName.
                        var deviceType = keyName.EndsWith(" Printer") ? keyName.Substring(0, keyName.Length - " Printer".Length) : keyName;
                        if (only_IPS_Supported && deviceTableService.Supports(deviceType) == false) continue;
                        result.Add(keyName);
                    }
                    key.Close();
                }
            }
            LogOutput.GetInstance().WriteAsync(LogOutput.Event.End, "Status monitor import driver list from registry");
            return result;
        }

        /// <summary>
        /// Decides whether a device is already known to the status monitor. It first tries the
        /// imported BrMfInfo targets, then the driver lists and the iPSDeviceInfo registrations.
        /// </summary>
        public bool IsRegistered(DeviceInfoCapability deviceInfo)
        {
            IReadOnlyList<LocalPrinterQueueResolver.PrinterQueue> queues;
            IReadOnlyList<LocalPrinterQueueResolver.PrinterRegistration> registrations;

            try
            {
                // Any WMI, COM, access or IO failure while reading queues or registrations makes
                // the answer false rather than throwing.
                queues = LocalPrinterQueueResolver.ReadQueues();
                registrations = LocalPrinterQueueResolver.ReadRegistrations();
            }
            catch (Exception e) when (
                e is System.Management.ManagementException ||
                e is System.Runtime.InteropServices.COMException ||
                e is UnauthorizedAccessException ||
                e is System.Security.SecurityException ||
                e is IOException)
            {
                LogOutput.LogWriteAsync(LogOutput.Event.Error, "IsRegistered local queue lookup failed: " + e.Message);
                return false;
            }

            // First, check import targets
            try
            {
                // A target matches only when its model name equals the device model with the
                // company name removed and its printer name equals the device's printer friendly
                // name. The static overload must also accept that imported name.
                if (GetImportTargets()
                    .Any(p =>
                        deviceInfo != null &&
                        !string.IsNullOrEmpty(p.DeviceType) &&
                        !string.IsNullOrEmpty(p.PrinterName) &&
                        p.DeviceType == deviceInfo.ModelName.RemoveCompanyNameIfNeeded() &&
                        p.PrinterName == deviceInfo.GetFriendlyName(DeviceInfoExtensions.GetFriendlyDeviceType.Printer) &&
                        IsRegistered(deviceInfo, queues, registrations, p.PrinterName, hasDriver: false)))
                {
                    LogOutput.LogWriteAsync(LogOutput.Event.Debug,
                        "[IsWatching] IsRegistered()=true (import targets match). " +
                        "modelName=" + deviceInfo?.ModelName + ", uniqueId=" + deviceInfo?.UniqueId);
                    return true;
                };
            }
            catch (Exception e)
            {
                // Maybe registry key for status monitor is none
            }

            // Next, check registry
            LogOutput.GetInstance().WriteAsync(LogOutput.Event.Debug, "Import Targets is none.");

            // Get Driver Name
            var driverName =
                LocalPrinterQueueResolver.GetMonitorDriverName(
                    LocalPrinterQueueResolver.FindWsdQueue(deviceInfo, queues, registrations)) ??
                Mvx.Resolve<IInstalledPrinterService>().GetDriverName(deviceInfo);
            LogOutput.GetInstance().WriteAsync(LogOutput.Event.Debug, "driverName: " + driverName);

            // Confirm that there is a driver for status monitor.
            if (Registry.LocalMachine.OpenSubKey(REG_KEY_DRIVER_LIST + driverName) == null &&
                Registry.CurrentUser.OpenSubKey(REG_KEY_NEW_DRIVER_LIST + driverName) == null)
            {
                LogOutput.GetInstance().WriteAsync(LogOutput.Event.Debug, "Driver not found in DriverList. (driverName: " + driverName + ")");
                return false;
            }

            if (registrations.Count == 0)
            {
                LogOutput.GetInstance().WriteAsync(LogOutput.Event.Debug, "iPSDeviceInfo key not found.");
                return false;
            }

            // Passing no imported name with hasDriver true makes the static overload scan the
            // registrations by MAC address or serial number.
            var result = IsRegistered(deviceInfo, queues, registrations, null, hasDriver: true);
            LogOutput.LogWriteAsync(LogOutput.Event.Debug,
                $"[IsWatching] IsRegistered()={result} (iPSDeviceInfo match). " +
                $"modelName={deviceInfo?.ModelName}, uniqueId={deviceInfo?.UniqueId}");
            return result;
        }

        /// <summary>
        /// Decides registration from already-read queues and registrations so that callers read
        /// them only once. An imported printer name takes priority over the registration scan.
        /// </summary>
        internal static bool IsRegistered(DeviceInfoCapability deviceInfo,
                                          IReadOnlyList<LocalPrinterQueueResolver.PrinterQueue> queues,
                                          IReadOnlyList<LocalPrinterQueueResolver.PrinterRegistration> registrations,
                                          string importedPrinterName,
                                          bool hasDriver)
        {
            if (!string.IsNullOrEmpty(importedPrinterName))
            {
                // If the imported name belongs to a known WSD queue, the device counts as
                // registered only when its own WSD queue has exactly that name.
                if (LocalPrinterQueueResolver.IsKnownWsdName(importedPrinterName, queues, registrations))
                {
                    return LocalPrinterQueueResolver.FindWsdQueue(deviceInfo, queues, registrations)?.Name ==
                        importedPrinterName;
                }

                // A non-empty imported name that is not a WSD queue name is accepted without
                // further checks.
                return true;
            }

            // With no imported name, a device counts as registered only when the caller has
            // already confirmed a status monitor driver.
            if (!hasDriver)
            {
                return false;
            }

            // True when any registration matches the device, and false when the list is empty.
            return registrations.Any(registration =>
            {
                // Because LAN and USB are separated, it must be separated here
                switch (deviceInfo.ConnectionInfo.Interface)
                {
                    case ConnectionType.LAN:
                        // LAN devices match registrations recorded as either LAN or WLAN, so the
                        // interface alone cannot tell wired from wireless.
                        if (registration.Connection != "LAN" &&
                            registration.Connection != "WLAN")
                        {
                            return false;
                        }
                        // The device MAC is lowercased before comparing, and Register stores MAC
                        // addresses lowercased: "AA:BB:CC:DD:EE:FF" matches "aa:bb:cc:dd:ee:ff".
                        if (deviceInfo.ConnectionInfo.MacAddress.ToLower() != registration.MacAddress)
                        {
                            return false;
                        }
                        // MacAddress is enough for Ethernet and WiFi. However, there are cases where MacAddress is the same on both networks.
                        // In order to distinguish the network, PrinterName must also be matched
                        if (!string.IsNullOrEmpty(registration.WsdPortName) ||
                            LocalPrinterQueueResolver.IsKnownWsdName(registration.PrinterName, queues, registrations))
                        {
                            var wsdQueue = LocalPrinterQueueResolver.FindWsdQueue(deviceInfo, queues, registrations);
                            return wsdQueue != null && wsdQueue.Name == registration.PrinterName;
                        }
                        return true;
                    case ConnectionType.USB:
                        if (registration.Connection != "USB")
                        {
                            return false;
                        }
                        // SerialNumber is enough for USB
                        return deviceInfo.SerialNumber == registration.SerialNumber;
                }
                // Interfaces other than LAN and USB never match.
                return false;
            });
        }

        /// <summary>
        /// Builds the import targets from HKLM BrMfInfo. The key is opened and its subkey names are
        /// read as soon as the method is called, but the filters and projections run lazily, so
        /// each enumeration opens the subkeys again.
        /// </summary>
        private IEnumerable<(string IPSDeviceInfoSectionName, string Interface, string IpAddress, string DeviceType, string PrinterName, string NodeName)> GetImportTargets()
        {
            var _DeviceTableService = new DeviceTableService();
            var mfInfo = Registry.LocalMachine.OpenSubKey(REG_KEY_BROTHER_MFINFO);
            return mfInfo.GetSubKeyNames()
                // Exclude LPT so that you don't register in D2M
                .Where(d => !d.EndsWith(" LPT"))
                // Existence confirmation of drivers for status monitoring
                .Where(d =>
                {
                    try
                    {
                        // A section is kept only if its PrinterDrvName names a subkey of the HKLM
                        // Browny02 DriverList; a missing subkey or a non-string value throws and
                        // excludes the section.
                        var driver = (string)mfInfo.OpenSubKey(d).GetValue("PrinterDrvName");
                        return !string.IsNullOrEmpty(driver) && Registry.LocalMachine.OpenSubKey(REG_KEY_DRIVER_LIST + driver) != null;
                    }
                    catch (Exception e)
                    {
                        return false;
                    }
                })
                .Select(d =>
                {
                    var key = mfInfo.OpenSubKey(d);
                    var modelName = (string)key.GetValue("ModelName");
                    var printerName = (string)key.GetValue("PrinterName");
                    // Scanner-only sections have no PrinterName, so ScannerName stands in for it.
                    if (string.IsNullOrEmpty(printerName)) printerName = (string)key.GetValue("ScannerName");
                    var nodeName = (string)key.GetValue("NodeName");
                    var connectionInterface = (string)key.GetValue("Interface");
                    var ipAddress = (string)key.GetValue("IpAddress");
                    // The tuple is converted to the method's element names by position, so the
                    // ModelName value ends up in DeviceType and the section name in
                    // IPSDeviceInfoSectionName.
                    return (d, connectionInterface, ipAddress, modelName, printerName, nodeName);
                })
                .Where(s => _DeviceTableService.SupportsMonitoring(s.modelName));
        }

        /// <summary>
        /// The friendly name must equal the PrinterName of an import target. With no match,
        /// FirstOrDefault gives a tuple of nulls and the Interface.Equals call throws
        /// NullReferenceException.
        /// </summary>
        public (bool isLan, string ipAddress, string nodeName, string modelName) GetDiscoverConditionByFriendlyName(string friendlyName)
        {
            var source = GetImportTargets()
                .FirstOrDefault(target => target.PrinterName == friendlyName);
            // isLan is true only for the exact string "LAN", and the model name comes from the
            // DeviceType element.
            return new(source.Interface.Equals("LAN"), source.IpAddress, source.NodeName, source.DeviceType);
        }

        public bool HasDriver(string modelName)
        {
            // Searches every driver subkey, not only those the device table supports.
            return GetDriverNameByModelName(modelName) != null;
        }

        private string GetDriverNameByModelName(string modelName)
        {
            var driverList = GetDriverListFromRegistry(false);
            if (!driverList.Any()) return null;
            // Returns the first driver key name, in registry order, that contains the model name
            // as a substring, or null when none does.
            return driverList.FirstOrDefault(d => d.Contains(modelName));
        }

        public bool CopyDriverInfoByModelName(string modelName)
        {
            return CopyDriverInfo(GetDriverNameByModelName(modelName));
        }

        /// <summary>
        /// Reports whether the earlier install's driver entry for this model has
        /// SupportPrintFinishNotice set. Only a string value exactly equal to "TRUE" counts, so a
        /// DWORD value or "true" gives false.
        /// </summary>
        public bool IsSupportPrintFinishNotice(string modelName)
        {
            var isSupportNotice = false;

            // Get the driver name
            var driverName = GetDriverNameByModelName(modelName);
            if (driverName == null) return false;

            var subKey = REG_KEY_DRIVER_LIST + driverName;
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(subKey))
            {
                if (key == null) return false;

                var supportPrintFinishNotice = key.GetValue("SupportPrintFinishNotice");
                if (supportPrintFinishNotice is string)
                {
                    isSupportNotice = "TRUE" == (string)supportPrintFinishNotice;
                }

                key.Close();
            }
            return isSupportNotice;
        }

        /// <summary>
        /// Copies every value of the earlier install's HKLM driver entry into the HKCU Browny03
        /// driver list and into the shared driver list. It returns false only when the source entry
        /// is missing.
        /// </summary>
        public bool CopyDriverInfo(string driverName)
        {
            var subKey = REG_KEY_DRIVER_LIST + driverName;
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(subKey))
            {
                if (key == null) return false;

                foreach (string name in key.GetValueNames())
                {
                    var value = key.GetValue(name);
                    SetRegistryValue(REG_KEY_NEW_DRIVER_LIST + driverName, name, value);
                    // The shared list write is attempted for each value, and its outcome does not
                    // affect the return value.
                    Browny03SharedDriverList.TrySetValue(driverName, name, value);
                }
                key.Close();
            }
            return true;
        }

        /// <summary>
        /// Imports each target in the background while the progress indicator is shown. It then
        /// shows either an error dialog or a summary of the imported printers, and returns whether
        /// a device was made the current device.
        /// </summary>
        public bool Import()
        {
            // Captured by the background task and read after the indicator returns; it is set only
            // for a device found with the same connection type.
            var device_selected = false;
            var indicator = Mvx.Resolve<ICircleIndicatorDialogService>();
            errorDialogManager = new ErrorDialogManager();
            _StatusMonitorImportResult = new StatusMonitorImportResult<bool>(true);
            var foundDevices = new List<string>();

            int progress = 0;
            int total = 0;
            var displayStringService = Mvx.Resolve<IDisplayStringService>();
            // The task is not awaited. It reports progress through the indicator and ends by
            // dismissing it on the UI thread.
            Task.Run(async () =>
            {
                try
                {
                    await LogOutput.GetInstance().WriteAsync(LogOutput.Event.Start, "Status monitor import Start");
                    var registryKey = Registry.LocalMachine.OpenSubKey(REG_KEY_BROTHER_MFINFO);
                    // DefaultStartUp names the printer the old status monitor started with. A
                    // missing settings key throws here, and the outer catch marks the import as
                    // failed.
                    var status_monitor_selected_device =
                        (string)Registry.CurrentUser.OpenSubKey(REG_KEY_SETTINGS).GetValue("DefaultStartUp");

                    // The default startup device gets an empty sort key, so it sorts last in
                    // descending order and first after Reverse, which keeps it inside Take.
                    // Example with keys B, A and empty and a maximum of 2: B, A, empty becomes
                    // empty, A, B, then empty, A, and finally A, empty.
                    IEnumerable<string> modelEnumerator =
                        GetImportTargets()
                            .Select(p => (IPSDeviceInfoSectionName: p.IPSDeviceInfoSectionName,
                                          ModelName: p.PrinterName == status_monitor_selected_device ? string.Empty : p.DeviceType))
                            .OrderByDescending(p => p.ModelName)
                            .Reverse()
                            .Take(TopViewModel.MaxOfWatchingDevices)
                            .Reverse()
                            .Select(p => p.IPSDeviceInfoSectionName);
                    // Count enumerates the query and the foreach enumerates it again, so the
                    // targets are read from the registry twice.
                    total = modelEnumerator.Count();
                    // Shows the title and, when there are targets, a "progress/total" line such as
                    // "0/3"; with no targets only the title line is shown.
                    indicator.UpdateMessage($"{displayStringService.GetString("INTRO_IMPORTING_PROGRESS_MESSAGE")}{"\r\n"}{(total > 0 ? $"{progress}/{total}" : string.Empty)}");

                    foreach (string d in modelEnumerator)
                    {
                        var key = registryKey.OpenSubKey(d);
                        string printerName;
                        string connectionInterface;
                        string supplierId;
                        string macAddress;
                        string serialNumber;
                        string modelName;
                        string ipAddress;
                        string nodeName;
                        // USBPID and MacAddress are both uppercased whatever the interface, so a
                        // target missing either value throws, is logged and is skipped.
                        try
                        {
                            printerName = (string)key.GetValue("PrinterName");
                            connectionInterface = (string)key.GetValue("Interface");
                            supplierId = ((string)key.GetValue("USBPID")).ToUpperInvariant(); // USB Product ID, "USB\VID_04F9&PID_021B\AB16391"
                            macAddress = ((string)key.GetValue("MacAddress")).ToUpperInvariant();
                            serialNumber = (string)key.GetValue("SerialNO");
                            modelName = (string)key.GetValue("ModelName");
                            ipAddress = (string)key.GetValue("IpAddress");
                            nodeName = (string)key.GetValue("NodeName");
                            if (string.IsNullOrEmpty(printerName)) printerName = (string)key.GetValue("ScannerName");
                        }
                        catch (Exception e)
                        {
                            await LogOutput.GetInstance().WriteAsync(LogOutput.Event.Exception, "Failed to get registry.", key, e);
                            continue;
                        }

                        // UniqueId: IP address in case of LAN, SupplierId_SerialNumber in case of USB
                        var identifiedByMacAddress = "LAN" == connectionInterface;
                        // With the sample in the comment above, offsets 8 to 11 give "04F9" and
                        // offsets 17 to 20 give "021B". That yields the USB unique id "04F9_021B_"
                        // followed by the serial number.
                        var supplierId_pre = identifiedByMacAddress ? string.Empty : supplierId.Substring(8, 4);
                        var supplierId_post = identifiedByMacAddress ? string.Empty : supplierId.Substring(17, 4);
                        // A LAN id is the MAC address with the colons removed plus "__":
                        // "AA:BB:CC:DD:EE:FF" becomes "AABBCCDDEEFF__".
                        var uniqueId = identifiedByMacAddress
                            ? macAddress.Split(':').Aggregate((a, b) => a + b) + "__"
                            : supplierId_pre + "_" + supplierId_post + "_" + serialNumber;

                        // Create deviceInfo and search device from deviceInfo
                        var deviceInfo = new DeviceInfoCapability.Builder
                        {
                            ModelName = modelName,
                            UniqueId = uniqueId,
                            SerialNumber = serialNumber,
                            ConnectionInfo = new DeviceConnectionInfo.Builder
                            {
                                Interface = identifiedByMacAddress ? ConnectionType.LAN : ConnectionType.USB,
                                MacAddress = macAddress,
                                IpAddress = ipAddress,
                                NodeName = nodeName,
                            }.Build()
                        }.Build();
                        LogOutput.GetInstance().WriteAsync(LogOutput.Event.Debug, "Status monitor import deviceInfo", deviceInfo);
                        var deviceInfoConnectionInfo = deviceInfo.ConnectionInfo;
                        var condition = TopViewModel.CreateDiscoverCondition(deviceInfoConnectionInfo.Interface == ConnectionType.LAN,
                                                                             deviceInfoConnectionInfo.IpAddress,
                                                                             deviceInfoConnectionInfo.NodeName);
                        LogOutput.GetInstance().WriteAsync(LogOutput.Event.Debug,
                            "Status monitor import condition",
                            condition);

                        var searchResultOfDeviceAddress =
                            TopViewModel.SearchDeviceActually(condition,
                                                              (deviceInfoConnectionInfo.Interface == ConnectionType.USB) ? modelName : null);
                        var foundWithSameConnectionType = searchResultOfDeviceAddress.Item1;
                        var found_deviceInfo = searchResultOfDeviceAddress.Item2;
                        var found_printerName = searchResultOfDeviceAddress.Item3;
                        LogOutput.GetInstance().WriteAsync(LogOutput.Event.Debug,
                            "Status monitor import found_deviceInfo",
                            found_deviceInfo);

                        // The search result is used only when it has the same connection type and,
                        // for LAN, when one of its network interface MAC addresses equals the
                        // uppercased registry MAC.
                        if (foundWithSameConnectionType &&
                            (!identifiedByMacAddress || found_deviceInfo.ConnectionInfo.AllNicMacAddressesList.Any(a => a == macAddress)))
                        {
                            var searcher = new DeviceSearcher();
                            // Blocks this background task until the capability refresh of the
                            // found device completes.
                            deviceInfo = searcher.UpdateDeviceCapabilityAsync(found_deviceInfo).Result;
                        }
                        else
                        {
                            // The device is still imported when it is not found now, using the
                            // device history or, failing that, the information read from the
                            // registry.
                            foundWithSameConnectionType = false;

                            var list = ApplicationService.Instance.DeviceManager.DeviceHistoryList;
                            DeviceContext ctx;
                            if (deviceInfo.ConnectionInfo.Interface == ConnectionType.LAN)
                            {
                                var macAddresses = uniqueId.Split('_');
                                // For LAN, "AABBCCDDEEFF__" splits to "AABBCCDDEEFF", and any
                                // history entry whose unique id contains that text is taken.
                                ctx = list.FirstOrDefault(context => context.DeviceInfoCapability.UniqueId.Contains(macAddresses[0]));
                            }
                            else
                            {
                                ctx = list.FirstOrDefault(context => context.DeviceInfoCapability.UniqueId == uniqueId);
                            }
                            if (ctx != null) deviceInfo = ctx.DeviceInfoCapability;
                        }

                        LogOutput.GetInstance().WriteAsync(LogOutput.Event.Debug, "Status monitor import deviceInfo", deviceInfo);

                        // Add DeviceContext
                        CopyDriverInfo(GetDriverNameByModelName(deviceInfo.ModelName));
                        var newCtx = ApplicationService.Instance.DeviceManager.GetDeviceContext(deviceInfo);
                        newCtx.IsJustImported = true;
                        newCtx.IsWatching = true;
                        await newCtx.Update(deviceInfo, found_printerName).ConfigureAwait(false);
                        await ApplicationService.Instance.DeviceManager.UpdateDeviceContextAsync(newCtx);
                        if (foundWithSameConnectionType)
                        {
                            var currentDevice = ApplicationService.Instance.CurrentDevice;
                            // The current device is replaced only when there is none or it is this
                            // same device, so a device chosen earlier keeps its place.
                            if (currentDevice == null || currentDevice?.UniqueId == deviceInfo.UniqueId)
                            {
                                ApplicationService.Instance.CurrentDevice = deviceInfo;
                                device_selected = true;
                            }
                        }

                        // Every imported target's printer name goes to the summary dialog, found
                        // or not; the list is sorted before display.
                        foundDevices.Add(printerName);
                        // The counter is increased before it is formatted, so after the first
                        // device the line reads "1/total".
                        indicator.UpdateMessage($"{displayStringService.GetString("INTRO_IMPORTING_PROGRESS_MESSAGE")}{"\r\n"}{(total > 0 ? $"{++progress}/{total}" : string.Empty)}");
                    }
                    // Reached only when the loop finishes without an exception escaping.
                    indicator.SetIsCompleted(true);
                }
                catch (Exception e)
                {
                    // Any exception that escapes the loop marks the whole import as failed,
                    // including devices imported before it.
                    _StatusMonitorImportResult.Error = false;
                    await LogOutput.GetInstance().WriteAsync(LogOutput.Event.Exception, "Status monitor import failed.", e);
                }

                // The indicator has to be dismissed on the UI thread; the End log line is written
                // after that call has been queued and completed.
                await Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    indicator.Dismiss();
                    LogOutput.GetInstance().WriteAsync(LogOutput.Event.End, "Progress bar closed.");
                }), Array.Empty<object>());
                await LogOutput.GetInstance().WriteAsync(LogOutput.Event.Start, "Status monitor import End");
            });
            // Shows the indicator with the first message; the background task updates the text and
            // later dismisses it.
            indicator.Show($"{displayStringService.GetString("INTRO_IMPORTING_PROGRESS_MESSAGE")}{"\r\n"}{(total > 0 ? $"{progress}/{total}" : string.Empty)}",
                WindowStartupLocation.CenterOwner);
            // Read after Show returns. When Error is false, the error dialog is queued to the UI
            // thread and Import returns false without the summary.
            if (!_StatusMonitorImportResult.Error)
            {
                try
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        var dialogStrings = Mvx.Resolve<IDisplayStringService>();
                        errorDialogManager.ShowError(dialogStrings.GetString("INTRO_IMPORTING_ERROR_TITLE"),
                            dialogStrings.GetString("INTRO_IMPORTING_ERROR_MESSAGE"), null);
                    }), Array.Empty<object>());
                }
                catch (Exception e)
                {
                    LogOutput.GetInstance().WriteAsync(LogOutput.Event.Exception, "Status monitor import error dialog failed to display.", e).ConfigureAwait(false);
                }
                return false;
            }

            Mvx.Resolve<IOperationRelayService>().OnDeviceAdded(string.Empty);
            // The summary lists the imported printer names in alphabetical order and opens centred
            // on the screen.
            statusMonitorInformationView = new StatusMonitorInformationView
            {
                DataContext = new StatusMonitorImportDialogViewModel(this, foundDevices.OrderBy(d => d).ToArray()),
                WindowStartupLocation = WindowStartupLocation.CenterScreen
            };
            statusMonitorInformationView.ShowDialog();
            LogOutput.GetInstance().WriteAsync(LogOutput.Event.End, "Status monitor import");
            // True only if at least one found device became, or already was, the current device.
            return device_selected;
        }

        public void DismissUI()
        {
            // Either view may be null if its flow never ran.
            confirmStatusMonitorImportView?.Close();
            statusMonitorInformationView?.Close();
        }

        /// <summary>
        /// Both the HKLM Browny02 driver list and the HKCU Browny02 settings must exist; if either
        /// is missing the install counts as new.
        /// </summary>
        private bool IsStatusMonitorRegistryExit()
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(REG_KEY_DRIVER_LIST))
            {
                if (key == null) return false;
                key.Close();
            }

            using (RegistryKey key2 = Registry.CurrentUser.OpenSubKey(REG_KEY_SETTINGS))
            {
                if (key2 == null) return false;
                key2.Close();
            }

            return true;
        }

        /// <summary>
        /// CreateSubKey opens the key writable or creates it, so the value is written whether or
        /// not the key existed. SetValue picks the registry kind from the runtime type, for example
        /// int as DWORD and string as String.
        /// </summary>
        private void SetRegistryValue(string subkey, string key, Object value)
        {
            using (RegistryKey currentKey = Registry.CurrentUser.OpenSubKey(subkey))
            {
                using (RegistryKey newKey = Registry.CurrentUser.CreateSubKey(subkey))
                {
                    if (newKey != null)
                    {
                        newKey.SetValue(key, value);
                        newKey.Close();
                    }
                }

                if (currentKey == null) return;
                currentKey.Close();
            }
        }

        /// <summary>
        /// True unless the HKCU Browny03 StatusMonitor key holds EnableStatusMonitorImport with any
        /// value, 0 included.
        /// </summary>
        public bool IsFirstStatusMonitorImport()
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(REG_KEY_STATUS_MONITOR))
            {
                if (key != null)
                {
                    var value = key.GetValue(REG_KEY_STATUS_MONITOR_IMPORT);
                    key.Close();
                    if (value != null) return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Marks the import as done by writing 1, creating the key if needed.
        /// </summary>
        public void SetFirstStatusMonitorRegistry()
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(REG_KEY_STATUS_MONITOR))
            {
                using (RegistryKey newKey = Registry.CurrentUser.CreateSubKey(REG_KEY_STATUS_MONITOR))
                {
                    newKey.SetValue(REG_KEY_STATUS_MONITOR_IMPORT, 1);
                    newKey.Close();
                }
                if (key == null) return;
                key.Close();
            }
        }

        /// <summary>
        /// Makes HKCU iPSDeviceInfo readable by the LOCAL SERVICE account. Failures are reported to
        /// the log through the callback and are not thrown.
        /// </summary>
        private static void EnsureIPSDeviceInfoReadableByLocalService()
        {
            StatusMonitorRegistryAccess.EnsureReadable(
                Registry.CurrentUser,
                REG_KEY_BROTHER_IPS_DEVICE_INFO,
                true,
                reportFailure: (key, exception) => LogOutput.LogWriteAsync(LogOutput.Event.Error,
                    "Failed to ensure LOCAL SERVICE access on '" + key + "' - " + exception.Message),
                grantAccess: GrantLocalServiceReadAccess);
        }

        private static void GrantLocalServiceReadAccess(RegistryKey key)
        {
            StatusMonitorRegistryAccess.GrantLocalServiceReadAccess(key);
        }

        /// <summary>
        /// Registers a device for status monitoring in HKCU iPSDeviceInfo and the Browny03 driver
        /// list. It returns true when the device is already registered or the new entries were
        /// written, and false when any check or write fails.
        /// </summary>
        public bool Register(DeviceContext devContext, bool printCapabilityUpdated)
        {
            var devInfo = devContext.DeviceInfoCapability;

            // Grant LOCAL SERVICE read access to the device information before reading the registry.
            EnsureIPSDeviceInfoReadableByLocalService();

            // Decided only from the model name in the device table.
            bool _supportsMonitoring = new DeviceTableService().SupportsMonitoring(devInfo.ModelName);
            LocalPrinterQueueResolver.PrinterQueue installedQueue;
            LocalPrinterQueueResolver.PrinterQueue wsdQueue;
            bool capabilityQueueAvailable;
            bool capabilityQueueIsWsd;
            string selectedWsdSectionName = null;
            bool isInstalledDriver;

            try
            {
                var queues = LocalPrinterQueueResolver.ReadQueues();
                var registrations = LocalPrinterQueueResolver.ReadRegistrations();
                // The queue confirmed from the print capability's queue name; it may or may not be
                // a WSD queue.
                wsdQueue = LocalPrinterQueueResolver.FindConfirmedQueue(
                    devInfo, devContext.PrintCapability?.QueueName, printCapabilityUpdated, queues);
                // A confirmed WSD queue is taken as the installed queue; otherwise the device's
                // own lookup over the queues and registrations is used.
                installedQueue = wsdQueue?.IsWsd == true
                    ? wsdQueue
                    : devInfo.FindInstalledQueue(queues, registrations);
                // A device with no print capability counts as having its capability queue
                // available.
                capabilityQueueAvailable = devContext.PrintCapability == null ||
                    LocalPrinterQueueResolver.IsCapabilityQueueAvailable(
                        devInfo, devContext.PrintCapability.QueueName, printCapabilityUpdated, queues, registrations);
                var queueName = wsdQueue?.Name ?? devContext.PrintCapability?.QueueName;
                // True when the capability queue name, or the confirmed queue's name, belongs to a
                // known WSD queue.
                capabilityQueueIsWsd = LocalPrinterQueueResolver.IsKnownWsdName(queueName, queues, registrations);
                if (_supportsMonitoring && wsdQueue?.IsWsd == true)
                {
                    var matches = registrations
                        .Where(registration => LocalPrinterQueueResolver.MatchesWsdDevice(devInfo, registration))
                        .ToArray();
                    // More than one matching WSD registration cannot be told apart, so
                    // registration is refused.
                    if (matches.Length > 1)
                    {
                        LogOutput.LogWriteAsync(LogOutput.Event.Debug,
                            "Register rejected ambiguous WSD registrations. uniqueId=" + devInfo.UniqueId);
                        return false;
                    }
                    if (matches.Length == 1)
                    {
                        // The single matching section is reused and its printer name and WSD port
                        // are refreshed. A section that has vanished throws IOException, which the
                        // catch below turns into false.
                        selectedWsdSectionName = matches[0].SectionName;
                        using (var key = Registry.CurrentUser.OpenSubKey(
                            REG_KEY_BROTHER_IPS_DEVICE_INFO + @"\" + selectedWsdSectionName, writable: true))
                        {
                            if (key == null)
                            {
                                throw new IOException("WSD printer registration disappeared: " + selectedWsdSectionName);
                            }
                            key.SetValue("PrinterName", wsdQueue.Name, RegistryValueKind.String);
                            key.SetValue("WsdPrinterPortName", wsdQueue.PortName, RegistryValueKind.String);
                        }
                    }
                }
            }
            catch (Exception e) when (
                e is System.Management.ManagementException ||
                e is System.Runtime.InteropServices.COMException ||
                e is UnauthorizedAccessException ||
                e is System.Security.SecurityException ||
                e is IOException)
            {
                LogOutput.LogWriteAsync(LogOutput.Event.Error, "Register local queue lookup failed: " + e.Message);
                return false;
            }

            // The driver counts as installed when the device uses an IPP driver, when it does not
            // list the IPP device driver function, or when an installed queue was found and its
            // capability queue is available.
            isInstalledDriver = devInfo.IsIPPDriverIsUsed ||
                                !devInfo.SupportedFunctionsList.Contains(DeviceInfoCapability.Types.SupportFunction.PrintDriverTypeIppDevice) ||
                                (installedQueue != null && capabilityQueueAvailable);
            if (!_supportsMonitoring || !isInstalledDriver)
            {
                LogOutput.LogWriteAsync(LogOutput.Event.Debug,
                    $"[IsWatching] Register() denied. modelName={devInfo.ModelName}, uniqueId={devInfo.UniqueId}, " +
                    $"supportsMonitoring={_supportsMonitoring}, isInstalledDriver={isInstalledDriver}");
                return false;
            }

            // Checked after the WSD section refresh above, so an existing registration may already
            // have been updated before true is returned.
            if (this.IsRegistered(devInfo))
            {
                LogOutput.LogWriteAsync(LogOutput.Event.Debug,
                    "[IsWatching] Register() already registered. modelName=" + devInfo.ModelName + ", uniqueId=" + devInfo.UniqueId);
                return true;
            }

            // A new registration needs the print capability, which supplies the color count
            // written below. A WSD capability queue without a confirmed WSD queue is also refused.
            if (devContext.PrintCapability == null ||
                (capabilityQueueIsWsd && wsdQueue?.IsWsd != true))
            {
                LogOutput.LogWriteAsync(LogOutput.Event.Debug,
                    "Register requires current capability for a new WSD registration and " +
                    "color information for a new registration. uniqueId=" + devInfo.UniqueId);
                return false;
            }

            // Register in IPS
            // * The registration name requires the device name and connection
            //   method at the beginning.
            // * If new, the registration information is created.
            try
            {
                var modelName = devInfo.ModelName.Replace("Brother ", string.Empty);
                // For example a LAN device with model "M" gives "M LAN"; a USB device gives just
                // "M".
                var baseName = modelName +
                    (devInfo.ConnectionInfo.Interface == ConnectionType.LAN ? " LAN" : string.Empty);
                var scannerName = selectedWsdSectionName ?? baseName;
                int count = 1;
                // Without a reused WSD section the first free name is taken: if "M LAN" exists, "M
                // LAN#2" is tried, then "M LAN#3", and so on.
                while (selectedWsdSectionName == null)
                {
                    if (Registry.CurrentUser.OpenSubKey(
                        REG_KEY_BROTHER_IPS_DEVICE_INFO + @"\" + scannerName) == null) break;
                    scannerName = baseName + "#" + (++count);
                }
                // Same driver name choice as in IsRegistered, so both look up the same driver list
                // key.
                var driverName = LocalPrinterQueueResolver.GetMonitorDriverName(wsdQueue) ??
                    Mvx.Resolve<IInstalledPrinterService>().GetDriverName(devInfo);

                // Device information
                using (var key = Registry.CurrentUser.CreateSubKey(REG_KEY_BROTHER_IPS_DEVICE_INFO + @"\" + scannerName))
                {
                    new System.Collections.Generic.List<(string name, object value)>
                    {
                        ("BrOnlineLinkPath", string.Empty),
                        ("Com", 0),
                        ("CrtvCntrLinkPath", string.Empty),
                        ("DeviceFaxCapability", 1),
                        ("DeviceLCDCapability", 1),
                        ("DeviceName", devInfo.ModelName),
                        ("DriverInfoToolPath", string.Empty),
                        ("EWSBootPath", string.Empty),
                        ("FaxDrvVersion", string.Empty),
                        ("FAXRX", 1),
                        ("FAXTX", 1),
                        ("ForceIP", 1),
                        ("Interface", devInfo.ConnectionInfo.Interface == ConnectionType.LAN ? "LAN" : "USB"),
                        ("IpAddress", devInfo.ConnectionInfo.IpAddress),
                        ("MacAddress", devInfo.ConnectionInfo.MacAddress.ToLowerInvariant()),
                        ("Media", 0),
                        ("ModelName", modelName),
                        ("NodeName", devInfo.ConnectionInfo.NodeName),
                        ("ODCSupported", 0),
                        ("OEM_Brand", "No"),
                        ("OpnTercLinkPath", string.Empty),
                        ("Printer", 1),
                        ("PrinterDrvName", driverName),
                        ("PrinterName", wsdQueue?.Name ?? devContext.PrintCapability?.QueueName ?? string.Empty),
                        ("PrinterPort", devInfo.ConnectionInfo.IpAddress),
                        ("PrintType", 3),
                        ("RSP", 1),
                        ("Scanner", 1),
                        ("ScannerName", scannerName),
                        ("ScannerType", 1),
                        ("SerialNO", devInfo.SerialNumber),
                        ("StatMonType", 1),
                        ("StatusMonitor", 1),
                        ("WinUSB", 1),
                    }.ForEach(p =>
                    {
                        // String values are written as REG_SZ and the integer values as REG_DWORD.
                        key.SetValue(p.name, p.value, p.value is string ? RegistryValueKind.String : RegistryValueKind.DWord);
                    });
                    if (wsdQueue?.IsWsd == true)
                    {
                        // Only a WSD queue also records its port name.
                        key.SetValue("WsdPrinterPortName", wsdQueue.PortName, RegistryValueKind.String);
                    }
                }

                // Driver information
                var driverListValues = new (string name, string value)[]
                {
                    ("AdditionalMessageIni", "AdditionalMessage.ini"),
                    ("AppliUpdate", "FALSE"),
                    ("BrMfInfoSectionName", scannerName),
                    ("ColorOrder", "TRUE"),
                    ("Company", devInfo.VendorName),
                    ("DisplayRawRemainingAmount", "TRUE"),
                    ("FirmUpdate", "FALSE"),
                    ("IsBlossom", "FALSE"),
                    ("ManualExecutionForNetworkRepairTool", "TRUE"),
                    ("ModelName", modelName),
                    ("OfflineChecker", "TRUE"),
                    ("OnlyBlackPrinting", "TRUE"),
                    ("OptionalStatusMessageIni", "StatusMessage.ini"),
                    ("PrioritizeInternalResourceLangList", "Srl,Aru,Vit,Tha"),
                    ("ProtocolVersion", "3"),
                    ("RemainingAmountColorNum", (devContext.PrintCapability.ColorsCount > 1) ? "4" : "1"),
                    ("ServiceTag", "FALSE"),
                    ("StatusIndicator", "FALSE"),
                    ("SupportPrintFinishNotice", "FALSE"),
                    ("TimeAdjustDirect", "TRUE"),
                    ("TroubleShooting", "TRUE"),
                    ("UseColorInfoStatus", "TRUE"),
                    ("UseDisplayString", "TRUE"),
                    ("UseSupplyInfo", "FALSE"),
                    ("UseSupplyInfoStatus", "FALSE"),
                    ("WakeupModel", "TRUE"),
                    ("WarningDialog", "FALSE"),
                };
                using (var key = Registry.CurrentUser.CreateSubKey(REG_KEY_NEW_DRIVER_LIST + @"\" + driverName))
                {
                    driverListValues.ToList().ForEach(p =>
                    {
                        key.SetValue(p.name, p.value, RegistryValueKind.String);
                    });
                }
                Browny03SharedDriverList.TryWriteDriver(driverName, key =>
                {
                    driverListValues.ToList().ForEach(p =>
                    {
                        key.SetValue(p.name, p.value, RegistryValueKind.String);
                    });
                });

                LogOutput.LogWriteAsync(LogOutput.Event.Debug,
                    $"[IsWatching] Register() succeeded (new registration). " +
                    $"modelName={devInfo.ModelName}, uniqueId={devInfo.UniqueId}, driverName={driverName}");
                return true;
            }
            catch (Exception e)
            {
                LogOutput.LogWriteAsync(LogOutput.Event.Error,
                    $"[IsWatching] Register() exception. modelName={devInfo.ModelName}, uniqueId={devInfo.UniqueId} - {e.Message}",
                    e, devInfo);
                return false;
            }
        }
    }
}
