/*
 * Keeps a small MonitorSetting object in an XML file under the user's roaming application-data
 * folder and exposes its fields as properties. The object is loaded lazily on first use and then
 * cached. Each setter writes the whole object back to disk at once, and Reload clears both caches
 * so the next read comes from disk. The constructor writes a file with default values when none
 * exists. Notification data comes from the application setting service, built with a store
 * resolved from the MvvmCross container. A feature customization setting can force the
 * startup-resident flag off.
 */
using MvvmCross.Platform;
using Elravo.Common.DI;
using Elravo.Notifier.Wpf.ValueObjects;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ValueObjects;
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace Elravo.Notifier.Wpf.Service
{
    public class MonitorSettingService : IMonitorSettingService
    {
        private MonitorSetting monitorSetting;
        private NotificationSetting notificationSetting;

        public MonitorSettingService()
        {
            var path = GetMonitorSettingPath();
            // An empty path means the folder could not be created, so no save is tried. If the
            // file is missing, saving goes through MonitorSetting, which falls back to defaults,
            // so the new file holds CanResidentOnStartup true and zero for the count.
            if (!string.IsNullOrEmpty(path) && !File.Exists(path))
            {
                SaveMonitorSetting();
            }
        }

        private MonitorSetting MonitorSetting
        {
            get
            {
                // Each instance caches its own copy. Separate instances do not share changes in
                // memory; they see each other's changes only through the file.
                monitorSetting ??= LoadMonitorSetting();
                return monitorSetting;
            }
        }
        private NotificationSetting NotificationSetting
        {
            get
            {
                // The notification setting is read once and kept until Reload clears it.
                if (notificationSetting == null)
                {
                    ApplicationSettingService applicationSettingService = new ApplicationSettingService(Mvx.Resolve<ISettingStoreToXMLService>());
                    notificationSetting = applicationSettingService.AppSetting.NotificationSetting;
                }

                return notificationSetting;
            }
        }

        public bool IsInformationDisplayed
        {
            get
            {
                return MonitorSetting.IsInformationDisplayed;
            }
            set
            {
                MonitorSetting.IsInformationDisplayed = value;
                SaveMonitorSetting();
            }
        }

        public int DeviceCountOnBrMfInfo
        {
            get
            {
                return MonitorSetting.DeviceCountOnBrMfInfo;
            }
            set
            {
                MonitorSetting.DeviceCountOnBrMfInfo = value;
                SaveMonitorSetting();
            }
        }

        public bool CanResidentOnStartup
        {
            get
            {
                try
                {
                    // This getter can write to disk. When the feature setting disables the
                    // resident option, the stored flag is overwritten with false and saved. Any
                    // exception while resolving or loading the feature setting falls back to the
                    // stored flag.
                    var featureCustomizeSetting = RDI.Resolve<IFeatureCustomizeSettingService>().LoadSetting(RDI.Resolve<IDataStoreService>());
                    if (featureCustomizeSetting.DisableResidentSetting)
                    {
                        MonitorSetting.CanResidentOnStartup = false;
                        SaveMonitorSetting();
                        return false;
                    }
                    else
                    {
                        return MonitorSetting.CanResidentOnStartup;
                    }
                }
                catch
                {
                    return MonitorSetting.CanResidentOnStartup;
                }
            }
            set
            {
                MonitorSetting.CanResidentOnStartup = value;
                SaveMonitorSetting();
            }
        }

        public bool ShouldShowErrorOnly
        {
            get
            {
                // True when scan-progress notifications are turned off.
                return !NotificationSetting.IsNotifyScanProgress;
            }
        }

        /// <summary>
        /// Save monitor setting
        /// </summary>
        /// <returns></returns>
        private bool SaveMonitorSetting()
        {
            // Any failure, including an empty path that makes XmlWriter.Create throw, returns
            // false instead of throwing. No caller in this class checks the result.
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(MonitorSetting));
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.OmitXmlDeclaration = false;
                // Creating the writer from a path replaces any existing file.
                using (XmlWriter writer = XmlWriter.Create(GetMonitorSettingPath(), settings))
                {
                    serializer.Serialize(writer, MonitorSetting);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Load monitor setting
        /// </summary>
        /// <returns></returns>
        private MonitorSetting LoadMonitorSetting()
        {
            try
            {
                var path = GetMonitorSettingPath();
                XmlSerializer serializer = new XmlSerializer(typeof(MonitorSetting));
                // A missing file or an empty path returns defaults without touching the disk.
                if (string.IsNullOrEmpty(path) || !File.Exists(path))
                {
                    return new MonitorSetting();
                }

                using (var fs = new FileStream(path, FileMode.Open))
                {
                    // Malformed XML makes Deserialize throw InvalidOperationException. The catch
                    // below then returns defaults, and the next save overwrites the bad file.
                    var monitorSetting = serializer.Deserialize(fs) as MonitorSetting;
                    if(monitorSetting != null)
                    {
                        return monitorSetting;
                    }
                    return new MonitorSetting();
                }
            }
            catch (Exception)
            {
                return new MonitorSetting();
            }
        }

        private static readonly string vendorName = "Brother";
        private static readonly string appName = "iPS";

        /// <summary>
        /// Get monitor setting file path
        /// </summary>
        /// <returns></returns>
        private string GetMonitorSettingPath()
        {
            // Resolves to the vendorName folder, then the appName folder, under the roaming
            // application-data folder. The file itself is named MonitorSetting, with no extension,
            // because it takes the type's nameof.
            var vendorPath = Path.Combine(
                    Path.Combine(
                        Environment.GetFolderPath(
                            Environment.SpecialFolder.ApplicationData),
                        vendorName),
                    appName);
            try
            {
                if (!Directory.Exists(vendorPath))
                {
                    Directory.CreateDirectory(vendorPath);
                }
                return Path.Combine(vendorPath, nameof(MonitorSetting));
            }
            catch
            {
                // Returned when the directory cannot be created. Callers treat an empty path as
                // meaning there is no file.
                return string.Empty;
            }
        }

        public void Reload()
        {
            // Only the caches are cleared, with nothing saved, which loses nothing because every
            // setter has already written the file.
            monitorSetting = null;
            notificationSetting = null;
        }

        /// <summary>
        /// Returns false only if setting the property throws. Save failures are absorbed inside
        /// SaveMonitorSetting, so they still return true.
        /// </summary>
        public bool DisableResidentOnStartup()
        {
            try
            {
                CanResidentOnStartup = false;
            }
            catch
            {
                return false;
            }
            return true;
        }
    }
}
