namespace Elravo.UI.Wpf.Services
{
    using System.Linq;
    using System.Windows;
    using Elravo.UI.Core.Services;
    using Elravo.UI.Core.ViewModels;
    using Elravo.UI.Core.ViewModels.FileActionSettingViewModel;
    using Elravo.UI.Wpf.Views;

    /// <summary>
    /// An implementation of the open change the application dialog service.
    /// </summary>
    public class OpenChangeTheApplicationDialogService : IOpenChangeTheApplicationDialogService
    {
        private Window window;

        /// <summary>
        /// dismiss change the app message box.
        /// </summary>
        public void Dismiss()
        {
            this.window?.Close();
        }

        /// <summary>
        /// Shows the change application dialog.
        /// </summary>
        /// <param name="viewModel">The open by app action setting viewModel.</param>
        public void Show(OpenByAppActionSettingViewModel viewModel)
        {
            // A new window per call; a closed WPF window cannot be reopened.
            this.window = CreateWindow();
            this.window.DataContext = viewModel;
            this.window.ShowDialog();
        }

        private static Window CreateWindow()
        {
            return new ChangetheApplicationView
            {
                Owner = Application.Current.Windows.OfType<Window>().SingleOrDefault(w => w.IsActive),
                ShowInTaskbar = false,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
            };
        }
    }
}
