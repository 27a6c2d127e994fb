/*
 * Shows a modal print-source picker and passes the user's choice to a listener. Show stores the
 * listener, builds the view with a PrintSourceDialogViewModel, and hands that view model this
 * instance, so that ItemSelected and Dismiss act on the listener and window stored here.
 */
namespace Elravo.UI.Wpf.Services
{
    using Elravo.UI.Core.Services;
    using Elravo.UI.Core.ViewModels;
    using Elravo.UI.Wpf.Views;
    using System.Windows;

    /// <summary>PrintSourceDialogService class.</summary>
    public class PrintSourceDialogService : IPrintSourceDialogService
    {
        private IPrintSourceDialogListener listener;

        private PrintSourceView window;

        /// <summary>Show method.</summary>
        /// <param name="listener">listener.</param>
        public void Show(IPrintSourceDialogListener listener)
        {
            this.listener = listener;
            PrintSourceService dialogService = new PrintSourceService();
            this.window = new PrintSourceView();
            this.window.DataContext = new PrintSourceDialogViewModel(dialogService, this);
            this.window.Owner = System.Windows.Application.Current.MainWindow;
            this.window.ShowInTaskbar = false;
            // ShowDialog blocks until the window closes, so Show returns only after Dismiss or
            // after the user closes the window.
            this.window.ShowDialog();
        }

        /// <summary>Dismiss method.</summary>
        public void Dismiss()
        {
            // Before any Show there is no window to close; the field keeps the closed window
            // afterwards.
            if (this.window != null)
            {
                this.window.Close();
            }
        }

        /// <summary>ItemSelected method.</summary>
        /// <param name="printSource">PrintSource.</param>
        public void ItemSelected(PrintSource printSource)
        {
            // A selection made before any Show has no listener and is dropped.
            if (this.listener != null)
            {
                this.listener.PrintSourceSelected(printSource);
            }
        }
    }
}
