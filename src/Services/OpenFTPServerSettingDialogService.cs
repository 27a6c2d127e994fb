namespace Elravo.UI.Wpf.Services
{
    using System.Linq;
    using System.Windows;
    using Elravo.UI.Core.Services;
    using Elravo.UI.Core.ViewModels;
    using Elravo.UI.Core.ViewModels.FileActionSettingViewModel;
    using Elravo.UI.Wpf.Views.FileActionSetting;

    /// <summary>
    /// An implementation of the open FTP server setting dialog service.
    /// </summary>
    public class OpenFTPServerSettingDialogService : IOpenFTPServerSettingDialogService
    {
        private Window window;

        /// <summary>
        /// Shows the open FTP server setting dialog.
        /// </summary>
        /// <param name="viewModel">The Save ftp viewModel.</param>
        public void Show(SaveFTPActionSettingViewModel viewModel)
        {
            this.window = CreateWindow();
            // Gets the setting container and the file-save view model from the caller, so edits go
            // to the caller's settings, plus this service so the dialog can close itself.
            this.window.DataContext = new FTPServerSettingViewModel(this, viewModel.SettingContainer, viewModel.FileSaveSettingViewModel);
            this.window.ShowDialog();
        }

        /// <summary>
        /// Dismisses the open ftp server setting dialog.
        /// </summary>
        public void Dismiss()
        {
            this.window?.Close();
        }

        private static Window CreateWindow()
        {
            return new FTPServerSettingView
            {
                Owner = Application.Current.Windows.OfType<Window>().SingleOrDefault(w => w.IsActive),
                ShowInTaskbar = false,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
            };
        }
    }
}
