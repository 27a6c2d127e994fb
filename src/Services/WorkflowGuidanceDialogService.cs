/*
 * Shows the modal workflow guidance dialog, centred on the main window. Show stores the listener
 * and builds a view model that holds this service, so the view model can reach the listener
 * through GetListener and close the dialog through Dismiss. Show blocks until the window closes.
 */
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ViewModels;
using Elravo.UI.Wpf.Views;
using System.Windows;

namespace Elravo.UI.Wpf.Services
{
    public class WorkflowGuidanceDialogService : IWorkflowGuidanceDialogService
    {
        private IWorkflowGuidanceDialogListener listener;
        private Window window;

        public void Show(IWorkflowGuidanceDialogListener listener, bool canControlShowNextTime, bool canCreateWorkflow)
        {
            this.listener = listener;
            window = CreateWindow(canControlShowNextTime, canCreateWorkflow);
            window.ShowDialog();
        }

        public IWorkflowGuidanceDialogListener GetListener()
        {
            return listener;
        }

        public void Dismiss()
        {
            // Does nothing if Show has never run. The window reference is kept after closing.
            window?.Close();
        }

        private Window CreateWindow(bool canControlShowNextTime, bool canCreateWorkflow)
        {
            return new WorkflowGuidanceDialogView()
            {
                DataContext = new WorkflowGuidanceDialogViewModel(this, canControlShowNextTime, canCreateWorkflow),
                Owner = Application.Current.MainWindow,
                ShowInTaskbar = false,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };
        }
    }
}
