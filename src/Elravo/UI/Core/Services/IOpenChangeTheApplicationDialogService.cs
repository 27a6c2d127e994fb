/*
 * Declares the dialog for changing which application opens files; Show takes the open-by-app
 * action setting view model and Dismiss closes the dialog.
 */
using System.Linq;
using Elravo.UI.Core.ViewModels;
using Elravo.UI.Core.ViewModels.FileActionSettingViewModel;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// 開くアプリケーションを変えるダイアログ
    /// </summary>
    public interface IOpenChangeTheApplicationDialogService
    {
        void Dismiss();
        void Show(OpenByAppActionSettingViewModel viewModel);
    }
}
