/*
 * Opens the non-separation-mode confirmation as a modal window centred on the active window,
 * giving its view model this service and the listener so the dialog can close itself through
 * Dismiss.
 */
using System.Linq;
using System.Windows;

using Elravo.UI.Core.Services;
using Elravo.UI.Core.ViewModels;
using Elravo.UI.Wpf.Views;

namespace Elravo.UI.Wpf.Services
{
    /// <summary>
    /// 非分離モード確認ダイアログのサービスクラス
    /// </summary>
    public class ConfirmNonSeparationModeDialogService : IConfirmNonSeparationModeDialogService
    {
        /// <summary>
        /// 描画対象のウィンドウ
        /// </summary>
        private ConfirmNonSeparationModeDialogView window;

        /// <summary>
        /// ウィンドウを閉じる
        /// </summary>
        public void Dismiss()
        {
            this.window?.Close();
        }

        /// <summary>
        /// ウィンドウを表示する
        /// </summary>
        public void Show(IConfirmNonSeparationModeDialogListener listener)
        {
            // Each Show creates a new window and replaces the stored one, so Dismiss targets the
            // most recent dialog.
            this.window = new ConfirmNonSeparationModeDialogView();
            this.window.DataContext = new ConfirmNonSeparationModeDialogViewModel(this, listener);
            this.window.Owner = System.Windows.Application.Current.Windows
                .OfType<Window>()
                .SingleOrDefault(w => w.IsActive);
            this.window.ShowInTaskbar = false;
            this.window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            // Returns only after the window closes.
            this.window.ShowDialog();
        }
    }
}
