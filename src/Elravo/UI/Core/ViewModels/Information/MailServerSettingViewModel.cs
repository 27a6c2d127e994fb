/*
 * Edits the mail server setting on a private copy and writes it to the shared settings only on
 * Save. Saving first checks the administrator restriction on mail send settings, and a refusal
 * leaves the shared settings untouched. The copy is taken again when storing, so later edits on
 * the screen do not reach the shared object until the next save.
 */
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ValueObjects;
using MvvmCross.Core.ViewModels;

namespace Elravo.UI.Core.ViewModels.Information
{
    /// <summary>
    /// 設定画面のメールの項目: メールを送るサーバーの設定 (管理者が制限していればパスワードを確かめてから保存する)
    /// </summary>
    public class MailServerSettingViewModel : MvxViewModel
    {
        private readonly ApplicationSettingService settingService;

        /// <param name="settingService">設定画面の項目が共有する設定</param>
        public MailServerSettingViewModel(ApplicationSettingService settingService)
        {
            this.settingService = settingService;
            // Works on a copy, so edits are not visible in the shared settings until saved.
            Setting = Copy(settingService.AppSetting.EmailServerSetting);
        }

        /// <summary> 画面で変えているメールを送るサーバーの設定 (保存するまで共有する設定には入れない) </summary>
        public EmailServerSetting Setting { get; private set; }

        public IMvxCommand SaveCommand => new MvxCommand(() => Save());

        /// <summary> 変えてよければ保存する(保存したら true) </summary>
        public bool Save()
        {
            // A restricted setting requires the administrator password. If it is refused, the
            // method returns false and nothing is written.
            if (!AdministratorSettingViewModel.CanModify(setting => setting.IsRestrictMailSendSettingsModify))
            {
                return false;
            }
            // Stores a second copy so the screen's object and the shared one stay separate after
            // saving.
            settingService.AppSetting.EmailServerSetting = Copy(Setting);
            return settingService.Save();
        }

        /// <summary>
        /// Copies only these six properties, and any other property of the new object keeps its
        /// default value.
        /// </summary>
        private static EmailServerSetting Copy(EmailServerSetting setting)
        {
            return new EmailServerSetting
            {
                SmtpHost = setting.SmtpHost,
                SmtpPort = setting.SmtpPort,
                SmtpUseSsl = setting.SmtpUseSsl,
                SmtpUserName = setting.SmtpUserName,
                SenderAddress = setting.SenderAddress,
                OutlookAccount = setting.OutlookAccount,
            };
        }
    }
}
