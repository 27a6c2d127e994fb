/*
 * Shared save-options panel that connects the file-name rich text box to the file-save settings of
 * whichever action view model is its DataContext. Each DataContext change queues a task at Loaded
 * priority. The task finds the FileSaveSettingViewModel through a type switch and initializes its
 * name rule with the base file name and the box. If no view model is found, it writes a trace log
 * entry. The DataContextChanged subscription is removed on Unloaded.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Elravo.Common.Log;
using Elravo.UI.Core.ViewModels;
using Elravo.UI.Core.ViewModels.FileActionSettingViewModel;
using Elravo.UI.Wpf.Views.Helper;

namespace Elravo.UI.Wpf.Views.FileActionSetting.ForWorkflowSettingView
{
    /// <summary>
    /// SaveActionCommonView.xaml の相互作用ロジック
    /// </summary>
    public partial class SaveActionCommonView : UserControl
    {
        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public SaveActionCommonView()
        {
            InitializeComponent();

            // Setup depends on the DataContext, so it runs on every change rather than once in the
            // constructor.
            DataContextChanged += SaveActionCommonView_OnDataContextChanged;
            this.Unloaded += OnUnloaded;
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            // After this, later DataContext changes no longer re-run the name-rule setup.
            DataContextChanged -= SaveActionCommonView_OnDataContextChanged;
        }

        private void SaveActionCommonView_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // This process is executed after ViewModel is set to DataContext (DispatcherPriority.Loaded)
            Dispatcher.BeginInvoke(
               ElravoMvxCommandExceptionGuard.Wrap(async () =>
               {
                   // The DataContext is read when the queued task runs, not when the change was
                   // raised.
                   var fileSaveSettingViewModel = GetFileSaveSettingViewModel();
                   if (fileSaveSettingViewModel != null)
                   {
                       // When ViewModel loading screen, created NameRultBase for data binding to FileNameRichTextBox
                       fileSaveSettingViewModel.NameRule.Init(fileSaveSettingViewModel.BaseFileName, FileNameRichTextBox);
                   }
                   else
                   {
                       // This is the path taken when the DataContext is null, an unlisted type, or
                       // a view model whose FileSaveSettingViewModel is null.
                       await LogOutput.GetInstance().WriteAsync(LogOutput.Event.Trace, "FileNameRichTextBox Init Failed.", 8u);
                   }
               }),
               DispatcherPriority.Loaded
           );
        }

        #endregion

        #region Event handler

        private void ComboBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            AccessibilityHandler.OnComboBoxPreviewKeyDown(sender, e);
        }
        private void FileNameRichTextBox_Loaded(object sender, RoutedEventArgs e)
        {
            // The paste handler is attached when the box loads, so it applies to the box instance
            // taken from the XAML.
            RichTextBoxManager.AddPasteHandler(FileNameRichTextBox);
        }

        /// <summary>
        /// Obtain FileSaveSettingViewModel from DataContext
        /// </summary>
        /// <returns></returns>
        private FileSaveSettingViewModel GetFileSaveSettingViewModel()
        {
            FileSaveSettingViewModel viewModel = null;
            // A type-pattern switch never matches null, so a null or unlisted DataContext leaves
            // viewModel null. For example, a SaveFTPActionSettingViewModel returns its own
            // FileSaveSettingViewModel. A new action view model needs its own case here, or its
            // file-name box is never initialized.
            switch (this.DataContext)
            {
                case SaveActionSettingViewModel dataContext:
                    viewModel = dataContext.FileSaveSettingViewModel;
                    break;
                case OpenByAppActionSettingViewModel dataContext:
                    viewModel = dataContext.FileSaveSettingViewModel;
                    break;
                case SaveCloudActionSettingViewModel dataContext:
                    viewModel = dataContext.FileSaveSettingViewModel;
                    break;
                case EmailActionSettingViewModel dataContext:
                    viewModel = dataContext.FileSaveSettingViewModel;
                    break;
                case SaveSharePointActionSettingViewModel dataContext:
                    viewModel = dataContext.FileSaveSettingViewModel;
                    break; 
                case SaveFTPActionSettingViewModel dataContext:
                    viewModel = dataContext.FileSaveSettingViewModel;
                    break;
                case SendByEmailActionSettingViewModel dataContext:
                    viewModel = dataContext.FileSaveSettingViewModel;
                    break;
                case SaveSharePointOnlineActionViewModel dataContext:
                    viewModel = dataContext.FileSaveSettingViewModel;
                    break;
            }
            return viewModel;
        }

        #endregion
    }
}
