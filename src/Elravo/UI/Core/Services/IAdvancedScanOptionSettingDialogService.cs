/*
 * Declares how an option dialog of the advanced scan settings is opened with a listener and a
 * content view model, looked up through GetListener and closed through Dismiss. The listener
 * interface has no members, so any class can mark itself as the opener.
 */
using Elravo.UI.Core.ViewModels.AdvancedScanSettingDialog.OptionDialog;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// 詳細スキャン設定のオプションダイアログ
    /// </summary>
    public interface IAdvancedScanOptionSettingDialogService
    {
        void Show(IAdvancedScanOptionSettingDialogListener listener, AdvancedScanOptionSettingViewModelBase contentViewModel);
        IAdvancedScanOptionSettingDialogListener GetListener();
        void Dismiss();
    }

    /// <summary>
    /// 詳細スキャン設定のオプションダイアログを出した側
    /// </summary>
    public interface IAdvancedScanOptionSettingDialogListener
    {
    }
}
