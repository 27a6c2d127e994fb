/*
 * Edits the FTP server part of a file action setting. The constructor copies host, port, user,
 * password and folder from the container's current setting into editable properties. OK builds a
 * new setting with those values and stores it back in the container before closing, while Close
 * discards the edits.
 */
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ValueObjects;
using MvvmCross.Core.ViewModels;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// FTP サーバー設定ダイアログ
    /// </summary>
    public class FTPServerSettingViewModel : MvxViewModel
    {
        private readonly IOpenFTPServerSettingDialogService service;

        public FTPServerSettingViewModel(IOpenFTPServerSettingDialogService service, FileActionSettingContainer settingContainer, FileSaveSettingViewModel fileSaveSettingViewModel)
        {
            this.service = service;
            SettingContainer = settingContainer;
            FileSaveSettingViewModel = fileSaveSettingViewModel;
            var setting = settingContainer.FileActionSetting;
            Host = setting.FtpHost;
            // A stored port of 0 is shown as 21, the standard FTP control port, so pressing OK
            // without changes writes 21 back.
            Port = setting.FtpPort == 0 ? 21 : setting.FtpPort;
            UserName = setting.FtpUserName;
            Password = setting.FtpPassword;
            Directory = setting.FtpDirectory;
        }

        /// <summary> FTP で保存するアクションの設定 </summary>
        public FileActionSettingContainer SettingContainer { get; }

        /// <summary> ファイル保存設定 </summary>
        public FileSaveSettingViewModel FileSaveSettingViewModel { get; }

        /// <summary> サーバー </summary>
        public string Host { get; set; }

        /// <summary> ポート </summary>
        public int Port { get; set; }

        /// <summary> ユーザー名 </summary>
        public string UserName { get; set; }

        /// <summary> パスワード </summary>
        public string Password { get; set; }

        /// <summary> 保存するフォルダ </summary>
        public string Directory { get; set; }

        /// <summary> 入力したサーバーの設定をアクションの設定に入れて閉じる </summary>
        public IMvxCommand OkCommand => new MvxCommand(() =>
        {
            // Null text fields are saved as empty strings, and Port is written as entered; the
            // remaining values start from the existing setting through ToBuilder.
            SettingContainer.FileActionSetting = SettingContainer.FileActionSetting.ToBuilder()
                .SetFtpHost(Host ?? string.Empty).SetFtpPort(Port).SetFtpUserName(UserName ?? string.Empty)
                .SetFtpPassword(Password ?? string.Empty).SetFtpDirectory(Directory ?? string.Empty).Build();
            service.Dismiss();
        });

        /// <summary> 閉じる </summary>
        public IMvxCommand CloseCommand => new MvxCommand(() => service.Dismiss());
    }
}
