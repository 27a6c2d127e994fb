/*
 * Declares the index data setting dialog of the advanced scan settings, shown for an
 * IndexDataSettingViewModel and closed by Dismiss.
 */
using Elravo.UI.Core.ViewModels.AdvancedScanSettingDialog;
using System.Linq;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// インデックスデータ設定ダイアログ
    /// </summary>
    public interface IOpenIndexDataSettingDialogService
    {
        void Dismiss();
        void Show(IndexDataSettingViewModel viewModel);
    }
}
