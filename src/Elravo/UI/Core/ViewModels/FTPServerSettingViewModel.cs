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
        }

        /// <summary> FTP で保存するアクションの設定 </summary>
        public FileActionSettingContainer SettingContainer { get; }

        /// <summary> ファイル保存設定 </summary>
        public FileSaveSettingViewModel FileSaveSettingViewModel { get; }

        /// <summary> 閉じる </summary>
        public IMvxCommand CloseCommand => new MvxCommand(() => service.Dismiss());
    }
}
