/*
 * Abstract base for the per-format option pages that OptionSettingDialogViewModel hosts; it adds
 * no members beyond the nested enum of input errors.
 */
using MvvmCross.Core.ViewModels;

namespace Elravo.UI.Core.ViewModels.OptionSettingDialog
{
    /// <summary>
    /// ファイル形式のオプション設定画面
    /// </summary>
    public abstract class OptionSettingViewModelBase : MvxViewModel
    {
        /// <summary> オプション設定の入力のエラー </summary>
        public enum OptionSettingErrorType
        {
            PasswordEmpty,
            PasswordMismatch,
            PagesCountInvalid,
        }
    }
}
