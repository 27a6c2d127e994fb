using System.Windows;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ViewModels.WorkflowHandling;
using Elravo.UI.Wpf.Views.WorkflowHandling;

namespace Elravo.UI.Wpf.Services
{
    public class WorkflowSettingDialogService : IWorkflowSettingDialogService
    {
        private static WorkflowSettingViewModel _workflowSettingViewModel;

        Window window;
        public void Show(bool isHighEndModel)
        {
            // The view model is static, so every instance of this service shares the last one
            // created; the close callback reaches whichever window this instance last opened. The
            // new one keeps the page that the last one served, whose scan setting it changes.
            _workflowSettingViewModel = new WorkflowSettingViewModel(() => {
                window?.Close();
            }, isHighEndModel, ScanMode.Invalid, _workflowSettingViewModel?.Listener);
            // High-end models skip the dialog and go straight to the advanced setting, so no
            // window is created and the field keeps any earlier window.
            if (isHighEndModel)
            {
                _workflowSettingViewModel.ShowAdvancedSetting();
                return;
            }

            //create a window which ui want to use such as WorkflowSettingView
            window = new WorkflowSettingView
            {
                Owner = Application.Current.MainWindow,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                ShowInTaskbar = false,
                DataContext = _workflowSettingViewModel
            };

            window.ShowDialog();
        }
        /// <summary>
        /// Builds a view model with a no-op close callback and shows no window; callers read it
        /// back through WorkflowSettingViewModel.
        /// </summary>
        public void CreateWorkflowViewModel(bool isHighEndModel, ScanMode scanMode, WorkflowSettingViewModel.IWorkflowSettingViewModelListener listener)
        {
            _workflowSettingViewModel = new WorkflowSettingViewModel(() => {
            }, isHighEndModel, scanMode, listener);
        }
        public WorkflowSettingViewModel WorkflowSettingViewModel { get { return _workflowSettingViewModel; } }
    }
}
