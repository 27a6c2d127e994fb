namespace Elravo.UI.Wpf.Services
{
    using System.Windows;
    using Elravo.Common.Descriptor.Application;
    using Elravo.UI.Core.Services;
    using Elravo.UI.Core.ViewModels;
    using Elravo.UI.Wpf.Views;

    /// <summary>
    /// An implementation of the open command line setting dialog service.
    /// </summary>
    public class OpenAppCommandLineSettingDialogService : IOpenAppCommandLineSettingDialogService
    {
        /// <summary>
        /// Kept so the view model, which gets this service, can call GetListener while the modal
        /// dialog is open.
        /// </summary>
        private IOpenAppCommandLineSettingDialogListener listener;
        private Window window;

        /// <summary>
        /// Shows the open command line setting dialog.
        /// </summary>
        /// <param name="listener">A instance of the <see cref="IOpenAppCommandLineSettingDialogListener"/> class.</param>
        /// <param name="externalAppInfo">A external app information.</param>
        /// <param name="commandLine">A command line.</param>
        public void Show(IOpenAppCommandLineSettingDialogListener listener, ExternalAppInfo externalAppInfo, string commandLine)
        {
            // Set before the window opens, because ShowDialog blocks and the view model may ask
            // for the listener at once.
            this.listener = listener;

            this.window = CreateWindow();
            this.window.DataContext = new OpenAppCommandLineSettingDialogViewModel(this, externalAppInfo, commandLine);
            // Modal: this returns only after the dialog closes, usually through Dismiss.
            this.window.ShowDialog();
        }

        /// <summary>
        /// Dismisses the open command line setting dialog.
        /// </summary>
        public void Dismiss()
        {
            // Closes the most recent window; calling this before Show does nothing.
            this.window?.Close();
        }

        /// <summary>
        /// Gets a listener object.
        /// </summary>
        /// <returns>A instance of the <see cref="IOpenAppCommandLineSettingDialogListener"/> class.</returns>
        public IOpenAppCommandLineSettingDialogListener GetListener()
        {
            return this.listener;
        }

        /// <summary>
        /// A new window each time, because a closed WPF window cannot be shown again. It is owned
        /// by the main window so it stays centred above it.
        /// </summary>
        private static Window CreateWindow()
        {
            return new OpenAppCommandLineSettingDialogView
            {
                Owner = Application.Current.MainWindow,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                ShowInTaskbar = false,
            };
        }
    }
}
