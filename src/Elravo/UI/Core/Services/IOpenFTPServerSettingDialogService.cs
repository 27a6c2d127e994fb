/*
 * Declares the FTP server setting dialog, shown for a save-to-FTP action setting view model and
 * closed by Dismiss.
 */
using System.Linq;
using Elravo.UI.Core.ViewModels;
using Elravo.UI.Core.ViewModels.FileActionSettingViewModel;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// FTP サーバー設定ダイアログ
    /// </summary>
    public interface IOpenFTPServerSettingDialogService
    {
        void Show(SaveFTPActionSettingViewModel viewModel);
        void Dismiss();
    }
}
