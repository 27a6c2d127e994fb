/*
 * Code-behind for a file-naming section shared by several save-type action settings. On each
 * DataContext change it waits for Loaded dispatcher priority. It then takes the
 * FileSaveSettingViewModel from whichever known action view model is bound and initializes its
 * NameRule with the base file name and FileNameRichTextBox. Once loaded, the rich text box also
 * gets RichTextBoxManager's paste, selection-change and lost-focus handlers.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Elravo.Common.Log;
using Elravo.UI.Core.ViewModels;
using Elravo.UI.Core.ViewModels.FileActionSettingViewModel;
using Elravo.UI.Wpf.Views.Helper;

namespace Elravo.UI.Wpf.Views.FileActionSetting
{
    /// <summary>
    /// SaveActionCommonView.xaml の相互作用ロジック
    /// </summary>
    public partial class SaveActionCommonView : UserControl
    {
        public SaveActionCommonView()
        {
            this.InitializeComponent();
            // Subscribed in the constructor so that the first DataContext, whether inherited or
            // set later, triggers NameRule initialization.
            this.DataContextChanged += SaveActionCommonView_OnDataContextChanged;
            Unloaded += OnUnloaded;
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            // Removes the constructor's subscription, so DataContext changes after unloading no
            // longer start NameRule initialization.
            this.DataContextChanged -= SaveActionCommonView_OnDataContextChanged;
        }

        /// <summary>
        /// SaveActionCommonView_OnDataContextChanged
        /// </summary> 
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SaveActionCommonView_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Deferred to Loaded priority so FileNameRichTextBox and the bindings are in place
            // before NameRule.Init receives the control. The async body is passed through
            // ElravoMvxCommandExceptionGuard.Wrap rather than run bare.
            this.Dispatcher.BeginInvoke(ElravoMvxCommandExceptionGuard.Wrap(async () =>
            {
                var fileSaveSettingViewModel = this.GetFileSaveSettingViewModel();
                if (fileSaveSettingViewModel is not null)
                {
                    fileSaveSettingViewModel.NameRule.Init(fileSaveSettingViewModel.BaseFileName, this.FileNameRichTextBox);
                }
                else
                {
                    // Reached when DataContext is null or matches no case in
                    // GetFileSaveSettingViewModel. Initialization is skipped and only a log entry
                    // is written.
                    await LogOutput.GetInstance().WriteAsync(LogOutput.Event.Receive, "FileNameRichTextBox Init Failed.");
                }
            }), DispatcherPriority.Loaded);
        }

        private void ComboBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            AccessibilityHandler.OnComboBoxPreviewKeyDown(sender, e);
        }

        /// <summary>
        /// 文字列置換のRichTextBoxの貼り付けイベントにハンドラを追加
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FileNameRichTextBox_Loaded(object sender, RoutedEventArgs e)
        {
			// プレーンテキストのみコピペ対応
			RichTextBoxManager.AddPasteHandler(this.FileNameRichTextBox);
		}

        /// <summary>
        /// A new action type that reuses this view needs its own case here; otherwise its name rule
        /// stays uninitialized and only the log line records it.
        /// </summary>
        private FileSaveSettingViewModel GetFileSaveSettingViewModel()
        {
            FileSaveSettingViewModel fileSaveSettingViewModel = null;
            // Type patterns are tested in order. A null DataContext or one of any other type
            // matches no case, so the method returns null.
            switch (this.DataContext)
            {
                case SaveActionSettingViewModel viewModel:
                    fileSaveSettingViewModel = viewModel.FileSaveSettingViewModel;
                    break;
                case OpenByAppActionSettingViewModel viewModel:
                    fileSaveSettingViewModel = viewModel.FileSaveSettingViewModel;
                    break;
                case SaveCloudActionSettingViewModel viewModel:
                    fileSaveSettingViewModel = viewModel.FileSaveSettingViewModel;
                    break;
                case EmailActionSettingViewModel viewModel:
                    fileSaveSettingViewModel = viewModel.FileSaveSettingViewModel;
                    break;
                case SaveSharePointActionSettingViewModel viewModel:
                    fileSaveSettingViewModel = viewModel.FileSaveSettingViewModel;
                    break;
                case SaveFTPActionSettingViewModel viewModel:
                    fileSaveSettingViewModel = viewModel.FileSaveSettingViewModel;
                    break;
                case SendByEmailActionSettingViewModel viewModel:
                    fileSaveSettingViewModel = viewModel.FileSaveSettingViewModel;
                    break;
                case SaveSharePointOnlineActionViewModel viewModel:
                    fileSaveSettingViewModel = viewModel.FileSaveSettingViewModel;
                    break;
            }
            return fileSaveSettingViewModel;
        }
    }
}
