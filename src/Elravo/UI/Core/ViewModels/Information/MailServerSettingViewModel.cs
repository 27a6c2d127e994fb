using Elravo.UI.Core.Services;
using Elravo.UI.Core.ValueObjects;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;

namespace Elravo.UI.Core.ViewModels.Information
{
    /// <summary>
    /// 設定画面のメールの項目: メールを送るサーバーの設定 (管理者が制限していればパスワードを確かめてから保存する)
    /// </summary>
    public class MailServerSettingViewModel : MvxViewModel
    {
        private readonly ApplicationSettingService settingService = new ApplicationSettingService(Mvx.Resolve<ISettingStoreToXMLService>());

        /// <summary> メールを送るサーバーの設定 </summary>
        public EmailServerSetting Setting => settingService.AppSetting.EmailServerSetting;

        public IMvxCommand SaveCommand => new MvxCommand(() =>
        {
            if (AdministratorSettingViewModel.CanModify(setting => setting.IsRestrictMailSendSettingsModify))
            {
                settingService.Save();
            }
        });
    }
}
