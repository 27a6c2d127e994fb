/*
 * Loads the application setting from the XML store once, at construction. When nothing is stored
 * it marks the first launch after install and starts from a fresh default setting. AppSetting is
 * the shared, mutable copy: callers change its fields and then call Save, or call Reload to pick
 * up a setting saved elsewhere.
 */
using Elravo.UI.Core.ValueObjects;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// アプリケーションの設定の読み込みと保存(保存されていなければ既定の設定)
    /// </summary>
    public class ApplicationSettingService
    {
        private readonly ISettingStoreToXMLService settingStore;

        public ApplicationSettingService(ISettingStoreToXMLService settingStore)
        {
            this.settingStore = settingStore;
            var stored = settingStore.LoadApplicationSetting();
            if (stored == null)
            {
                ApplicationService.Instance.IsFirstLaunchAfterInstall = true;
            }
            AppSetting = stored ?? new ApplicationSetting();
            // A setting without a client ID gets a new GUID here, but the GUID reaches the store
            // only when Save is later called.
            if (string.IsNullOrEmpty(AppSetting.ClientID))
            {
                AppSetting.ClientID = System.Guid.NewGuid().ToString();
            }
        }

        public ApplicationSetting AppSetting { get; private set; }

        /// <summary>ほかで保存された設定を読み直す</summary>
        public void Reload()
        {
            // A failed or empty load keeps the current in-memory setting instead of falling back
            // to defaults.
            AppSetting = settingStore.LoadApplicationSetting() ?? AppSetting;
        }

        public bool Save()
        {
            return settingStore.SaveApplicationSetting(AppSetting);
        }

        /// <summary>ファイル名のカウンターに使うスキャンの合計を保存する</summary>
        public bool UpdateScanTotalCountForMacro(long count)
        {
            AppSetting.ScanTotalCountForMacro = count;
            return Save();
        }
    }
}
