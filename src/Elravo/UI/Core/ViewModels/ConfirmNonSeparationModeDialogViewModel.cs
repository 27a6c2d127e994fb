/*
 * Confirmation dialog for the non-separation mode that exposes its opener's listener to the view
 * and closes through the dialog service.
 */
using Elravo.UI.Core.Services;
using MvvmCross.Core.ViewModels;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// 分割しないモードの確認ダイアログ
    /// </summary>
    public class ConfirmNonSeparationModeDialogViewModel : MvxViewModel
    {
        private readonly IConfirmNonSeparationModeDialogService service;

        public ConfirmNonSeparationModeDialogViewModel(IConfirmNonSeparationModeDialogService service, IConfirmNonSeparationModeDialogListener listener)
        {
            this.service = service;
            // Kept only as a public property; this class itself never calls the listener and only
            // dismisses.
            Listener = listener;
        }

        /// <summary> ダイアログを出した側 </summary>
        public IConfirmNonSeparationModeDialogListener Listener { get; }

        /// <summary> 閉じる </summary>
        public IMvxCommand CloseCommand => new MvxCommand(() => service.Dismiss());
    }
}
