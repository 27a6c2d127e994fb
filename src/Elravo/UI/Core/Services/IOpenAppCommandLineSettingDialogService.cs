/*
 * Declares the command-line setting dialog for opening files with an external application. Show
 * takes the caller as a listener, and GetListener returns that listener; Dismiss closes the
 * dialog.
 */
using Elravo.Common.Descriptor.Application;
using Elravo.UI.Core.ViewModels;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// アプリケーションで開く時のコマンドライン設定ダイアログ
    /// </summary>
    public interface IOpenAppCommandLineSettingDialogService
    {
        /// <summary>
        /// The command line is passed in as a plain string together with the external application's
        /// info.
        /// </summary>
        void Show(IOpenAppCommandLineSettingDialogListener listener, ExternalAppInfo externalAppInfo, string commandLine);
        void Dismiss();
        IOpenAppCommandLineSettingDialogListener GetListener();
    }

    /// <summary>
    /// コマンドライン設定ダイアログを出した側
    /// </summary>
    public interface IOpenAppCommandLineSettingDialogListener
    {
    }
}
