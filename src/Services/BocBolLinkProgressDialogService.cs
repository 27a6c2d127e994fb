/*
 * Opens a modal progress window and forwards progress, failure and completion events to its view
 * model. ShowDialog returns only when the window closes, so the forwarding methods take effect
 * while it is open, and each does nothing before the first ShowDialog.
 */
using System.Linq;
using System.Windows;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ViewModels;
using Elravo.UI.Wpf.Views;

namespace Elravo.UI.Wpf.Services
{
    public class BocBolLinkProgressDialogService : IBocBolLinkProgressDialogService
    {
        private BocBolLinkProgressView view;
        private BocBolLinkProgressViewModel vm;

        public void ShowDialog()
        {
            vm = new BocBolLinkProgressViewModel();
            view = new BocBolLinkProgressView
            {
                Owner = Application.Current.Windows.OfType<Window>()
                    .SingleOrDefault(w => w.IsActive),
                ShowInTaskbar = false,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                DataContext = vm
            };

            view.ShowDialog();
        }

        public void Dismiss()
        {
            view?.Close();
            // Only the view is cleared; vm is kept, so the forwarding methods still reach the last
            // view model after Dismiss.
            view = null;
        }

        public void OnNext()
        {
            vm?.OnNext();
        }

        public void OnFailed()
        {
            vm?.OnFailed();
        }

        public void OnCompleted()
        {
            vm?.OnCompleted();
        }
    }
}
