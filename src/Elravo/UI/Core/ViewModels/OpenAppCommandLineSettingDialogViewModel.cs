/*
 * Lets the user edit the command line used to open files with an external app, and on save hands
 * the edited text back to the listener that opened the dialog.
 */
using Elravo.UI.Core.Services;
using MvvmCross.Core.ViewModels;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// アプリケーションで開く時のコマンドライン設定ダイアログ
    /// </summary>
    public class OpenAppCommandLineSettingDialogViewModel : MvxViewModel
    {
        private readonly IOpenAppCommandLineSettingDialogService service;

        public OpenAppCommandLineSettingDialogViewModel(IOpenAppCommandLineSettingDialogService service, ExternalAppInfo externalAppInfo, string commandLine)
        {
            this.service = service;
            ExternalAppInfo = externalAppInfo;
            CommandLine = commandLine;
        }

        /// <summary> 開くアプリケーション </summary>
        public ExternalAppInfo ExternalAppInfo { get; }

        /// <summary> 今のコマンドライン </summary>
        public string CommandLine { get; set; }

        /// <summary> コマンドラインを開いたアプリの設定に戻して閉じる </summary>
        public IMvxCommand SaveCommand => new MvxCommand(() =>
        {
            // Only a listener of type OpenByAppActionSettingViewModel receives the text; with any
            // other listener or none, saving just closes and the edit is dropped, as with Close.
            if (service.GetListener() is FileActionSettingViewModel.OpenByAppActionSettingViewModel listener)
            {
                listener.CommandLine = CommandLine;
            }
            service.Dismiss();
        });

        /// <summary> 閉じる </summary>
        public IMvxCommand CloseCommand => new MvxCommand(() => service.Dismiss());
    }
}
