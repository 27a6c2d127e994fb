using System.Collections.Generic;
using System.Windows;
using MvvmCross.Platform;
using Elravo.UI.Core.DisplayObjects;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ViewModels;
using Elravo.UI.Wpf.Views;

namespace Elravo.UI.Wpf.Services
{
    /// <summary>
    /// Use <see cref="ExportWorkflowSettingViewModel"/> and <see cref="ExportWorkflowSettingView"/>
    /// </summary>
    public class ExportWorkflowSettingDialogService : IExportWorkflowSettingDialogService
    {
        /// <summary>
        /// The dialog.
        /// </summary>
        private Window dialog;

        /// <summary>
        /// Shows the specified export workflows.
        /// </summary>
        /// <param name="exportWorkflows">The export workflows.</param>
        public void Show(IEnumerable<WorkflowDisplayObject> exportWorkflows)
        {
            // The dialog blocks until Dismiss is called or the user closes it. It has no result
            // value.
            var viewModel = new ExportWorkflowSettingViewModel(this, exportWorkflows);
            dialog = new ExportWorkflowSettingView
            {
                DataContext = viewModel,
                Owner = Application.Current.MainWindow,
                ShowInTaskbar = false
            };

            dialog.ShowDialog();
        }

        /// <summary>
        /// Dismisses this instance.
        /// </summary>
        public void Dismiss()
        {
            dialog?.Close();
        }
    }
}
