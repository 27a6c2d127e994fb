/*
 * Checks that FeatureCustomizeSettingService reads the JSON file FeatureCustomizeSetting in the
 * user application data directory and falls back to all-false flags when that file is absent.
 */
using System.IO;
using Elravo.UI.Core.Services;
using Elravo.UI.Wpf.Services;
using Xunit;

namespace Elravo.UI.Tests
{
    public class FeatureCustomizeSettingTests
    {
        [Fact]
        public void SettingsComeFromTheJsonFileAndDefaultWithoutIt()
        {
            var dataStore = new DataStoreService();
            var file = Path.Combine(dataStore.GetUserApplicationDataDirectory().Path, "FeatureCustomizeSetting");
            var service = new FeatureCustomizeSettingService();

            // Deleting first keeps the default case independent of earlier runs, and File.Delete
            // does not throw when the file is missing.
            File.Delete(file);
            var defaults = service.LoadSetting(dataStore);
            Assert.False(defaults.CanSelectAllDevice);
            Assert.False(defaults.DisableBplusReferrals);

            File.WriteAllText(file, "{\"CanSelectAllDevice\":true,\"DisableBplusReferrals\":true}");
            try
            {
                var setting = service.LoadSetting(dataStore);
                Assert.True(setting.CanSelectAllDevice);
                Assert.True(setting.DisableBplusReferrals);
                // A flag absent from the JSON keeps its false default.
                Assert.False(setting.DisableServiceReferrals);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
