/*
 * Reads the mail-sending settings from the application setting on each call and maps them into the
 * email library's server info types, turning missing strings into empty ones. Nothing is cached:
 * each call builds a new ApplicationSettingService, which loads the store again.
 */
using Elravo.Libraries.Common.Email;
using MvvmCross.Platform;

namespace Elravo.UI.Core.Services.Email
{
    /// <summary>
    /// メールを送るサーバーの設定(アプリケーションの設定に保存する)
    /// </summary>
    public static class EmailServerSettingService
    {
        /// <summary> Outlook のアカウント(設定がなければ空) </summary>
        public static OutlookServerInfo LoadOutlookServerInfo()
        {
            return new OutlookServerInfo { Account = Load().OutlookAccount ?? string.Empty };
        }

        /// <summary> SMTP サーバー(設定がなければ空) </summary>
        public static EmailServerInfo GetEmailServerSettingInfo()
        {
            var setting = Load();
            return new EmailServerInfo
            {
                Host = setting.SmtpHost ?? string.Empty,
                Port = setting.SmtpPort,
                UseSsl = setting.SmtpUseSsl,
                UserName = setting.SmtpUserName ?? string.Empty,
                SenderAddress = setting.SenderAddress ?? string.Empty,
            };
        }

        private static ValueObjects.EmailServerSetting Load()
        {
            // Building the service also runs its load-time steps, such as creating a client ID
            // when none is stored, without saving them.
            return new ApplicationSettingService(Mvx.Resolve<ISettingStoreToXMLService>()).AppSetting.EmailServerSetting;
        }
    }
}
