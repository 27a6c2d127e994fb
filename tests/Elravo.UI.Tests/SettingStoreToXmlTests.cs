/*
 * Checks the XML store's round trip for the ApplicationSetting file in the user data directory.
 * With no file, load returns null. A saved setting is read back, and ApplicationSettingService
 * saves further changes over it. Two temp files seeded beside the target check the cleanup during
 * save: one last written ten minutes ago is removed, while one just written is kept.
 */
using System;
using System.IO;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ValueObjects;
using Elravo.UI.Wpf.Services;
using Xunit;

namespace Elravo.UI.Tests
{
    public class SettingStoreToXmlTests
    {
        [Fact]
        public void ApplicationSettingIsSavedAsXmlReplacedAndReadBack()
        {
            var dataStore = new DataStoreService();
            var store = new SettingStoreToXMLService(dataStore);
            // This is the real user data directory, so the finally block deletes the setting file
            // and both temps.
            var path = Path.Combine(dataStore.GetUserApplicationDataDirectory().Path, "ApplicationSetting");
            var staleTemp = path + ".stale.tmp";
            var freshTemp = path + ".fresh.tmp";
            // Deleting the file first makes the initial load start from no file.
            File.Delete(path);
            File.WriteAllText(staleTemp, "left over");
            // Backdated ten minutes so it counts as left over, unlike freshTemp.
            File.SetLastWriteTimeUtc(staleTemp, DateTime.UtcNow.AddMinutes(-10));
            File.WriteAllText(freshTemp, "being written");
            try
            {
                Assert.Null(store.LoadApplicationSetting());

                var first = new ApplicationSetting();
                first.AdministratorSetting.IsRestrictWorkflowModify = true;
                Assert.True(store.SaveApplicationSetting(first));

                // The service loads the setting saved just above, so the restriction flag is
                // already set.
                var settings = new ApplicationSettingService(store);
                Assert.True(settings.AppSetting.AdministratorSetting.IsRestrictWorkflowModify);
                settings.AppSetting.AdministratorSetting.EncryptedPassword = new byte[] { 1, 2, 3 };
                settings.AppSetting.NotificationSetting.IsStationed = true;
                Assert.True(settings.Save());

                var loaded = store.LoadApplicationSetting();
                // The byte array, the notification flag and the earlier restriction flag all
                // survive the second save together.
                Assert.Equal(new byte[] { 1, 2, 3 }, loaded.AdministratorSetting.EncryptedPassword);
                Assert.True(loaded.NotificationSetting.IsStationed);
                Assert.True(loaded.AdministratorSetting.IsRestrictWorkflowModify);
                Assert.False(File.Exists(staleTemp));
                Assert.True(File.Exists(freshTemp));
                // Only freshTemp matches the pattern, so the save leaves no temp file of its own
                // behind.
                Assert.Single(Directory.GetFiles(Path.GetDirectoryName(path), "ApplicationSetting.*.tmp"));
            }
            finally
            {
                File.Delete(path);
                File.Delete(staleTemp);
                File.Delete(freshTemp);
            }
        }
    }
}
