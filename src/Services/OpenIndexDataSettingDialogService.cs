/*
 * Shows the index-data setting view as a modal dialog bound to the supplied view model and
 * centered over the active window, and closes it again through Dismiss.
 */
using MvvmCross.Platform;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ViewModels.AdvancedScanSettingDialog;
using System.Linq;
using System.Windows;
using Elravo.UI.Wpf.Views.AdvancedScanSettingDialog;

namespace Elravo.UI.Wpf.Services
{
    public class OpenIndexDataSettingDialogService : IOpenIndexDataSettingDialogService
    {
        /// <summary>
        /// Keeps the most recently shown window for Dismiss; it is not cleared after the window
        /// closes.
        /// </summary>
        private Window window;
        public void Dismiss()
        {
            this.window?.Close();
        }

        public void Show(IndexDataSettingViewModel viewModel)
        {
            this.window = CreateWindow();
            this.window.DataContext = viewModel;
            // ShowDialog blocks until the window closes, so Dismiss closes it from code that runs
            // while the dialog is open.
            this.window.ShowDialog();
        }

        private static Window CreateWindow()
        {
            // Owner is the single active application window, or null when none is active.
            return new IndexDataSettingView
            {
                Owner = Application.Current.Windows.OfType<Window>()
                    .SingleOrDefault(w => w.IsActive),
                ShowInTaskbar = false,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
            };
        }
    }
}
