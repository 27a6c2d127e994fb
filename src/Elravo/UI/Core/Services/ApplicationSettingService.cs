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
            AppSetting = settingStore.LoadApplicationSetting() ?? new ApplicationSetting();
        }

        public ApplicationSetting AppSetting { get; }

        public bool Save()
        {
            return settingStore.SaveApplicationSetting(AppSetting);
        }
    }
}
