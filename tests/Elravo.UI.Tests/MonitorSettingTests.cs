/*
 * Checks that MonitorSettingService keeps its values across instances through the XML setting
 * store, and that the JSON feature customisation file can turn resident-on-startup off. Values set
 * on one instance are read back by a new one. CanResidentOnStartup also follows the feature file
 * while it is being read, since the same instance answers differently once the file appears.
 */
using System;
using System.IO;
using Elravo.Common.DI;
using Elravo.Notifier.Wpf.Service;
using Elravo.UI.Core.Services;
using Elravo.UI.Wpf.Services;
using MvvmCross.Platform;
using Xunit;

namespace Elravo.UI.Tests
{
    public class MonitorSettingTests
    {
        [Fact]
        public void MonitorSettingsAreSavedReadBackAndResidentCanBeTurnedOffByCustomisation()
        {
            // As at the program's start, before Setup fills the Mvx container: App registers these in RDI.
            Mvx.Initialize();
            Mvx.RegisterType<ISettingStoreToXMLService>(() => new SettingStoreToXMLService(new DataStoreService()));
            RDI.RegisterType<IDataStoreService, DataStoreService>();
            RDI.RegisterType<IFeatureCustomizeSettingService, FeatureCustomizeSettingService>();
            var featureFile = Path.Combine(RDI.Resolve<IDataStoreService>().GetUserApplicationDataDirectory().Path, "FeatureCustomizeSetting");
            // Removes any feature file so customisation starts out off.
            File.Delete(featureFile);
            var first = new MonitorSettingService();
            // The settings live in the user's real store, so the device count is kept here and
            // restored in finally.
            var saved = first.DeviceCountOnBrMfInfo;
            try
            {
                first.IsInformationDisplayed = true;
                first.DeviceCountOnBrMfInfo = 3;
                first.CanResidentOnStartup = true;

                var second = new MonitorSettingService();
                Assert.True(second.IsInformationDisplayed);
                Assert.Equal(3, second.DeviceCountOnBrMfInfo);
                Assert.True(second.CanResidentOnStartup);
                Assert.False(second.ShouldShowErrorOnly);

                File.WriteAllText(featureFile, "{\"DisableResidentSetting\":true}");
                Assert.False(second.CanResidentOnStartup);
                File.Delete(featureFile);
                Assert.False(new MonitorSettingService().CanResidentOnStartup);
            }
            finally
            {
                File.Delete(featureFile);
                // Reload rereads the stored values before the earlier ones are written back.
                first.Reload();
                first.IsInformationDisplayed = false;
                first.DeviceCountOnBrMfInfo = saved;
                first.CanResidentOnStartup = true;
            }
        }
    }
}
