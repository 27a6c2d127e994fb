/*
 * Declares the file-format option setting dialog, which shows a content view model derived from
 * OptionSettingViewModelBase; Dismiss closes it.
 */
using System.Linq;
using Elravo.UI.Core.ViewModels;
using Elravo.UI.Core.ViewModels.OptionSettingDialog;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// ファイル形式のオプション設定ダイアログ
    /// </summary>
    public interface IOptionSettingDialogService
    {
        void Show(OptionSettingViewModelBase contentViewModel);
        void Dismiss();
    }
}
