/*
 * Sets up the file name rich text box of a save-style settings view from its view model. Each data
 * context change queues, at Loaded dispatcher priority, a step that finds the
 * FileSaveSettingViewModel on the data context. That step calls NameRule.Init with the base file
 * name and the box, or logs an error when none is found. The box also gets paste handling once
 * loaded, and combo box key presses go to AccessibilityHandler.
 */
using Elravo.UI.Core.ViewModels;
using Elravo.UI.Core.ViewModels.FileActionSettingViewModel;
using Elravo.UI.Wpf.Views.Helper;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Elravo.UI.Wpf.Views.FileActionSetting.ForPushScanSettingView
{
    /// <summary>
    /// SimpleSaveActionCommonView.xaml の相互作用ロジック
    /// </summary>
    public partial class SimpleSaveActionCommonView : UserControl
    {
        public SimpleSaveActionCommonView()
        {
            InitializeComponent();
            DataContextChanged += SimpleSaveActionCommonView_OnDataContextChanged;
            Unloaded += OnUnloaded;

        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            // Drops the subscription made in the constructor, so data context changes after unload
            // no longer queue set-up work.
            DataContextChanged -= SimpleSaveActionCommonView_OnDataContextChanged;
        }

        private void SimpleSaveActionCommonView_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Loaded priority runs this after pending data binding and render work, so the new
            // data context is in place first; the lambda is passed through
            // ElravoMvxCommandExceptionGuard.Wrap.
            this.Dispatcher.BeginInvoke(ElravoMvxCommandExceptionGuard.Wrap(async () =>
            {
                var fileSaveSetting = GetFileSaveSettingViewModel();
                if (fileSaveSetting != null)
                {
                    fileSaveSetting.NameRule.Init(
                        fileSaveSetting.BaseFileName,
                        this.FileNameRichTextBox);
                }
                else
                {
                    // A data context without file save settings leaves the box uninitialized and
                    // writes an error entry instead.
                    await Common.Log.LogOutput.GetInstance().WriteAsync(Common.Log.LogOutput.Event.ERR, "FileNameRichTextBox Init Failed.", 8);
                }
            }), System.Windows.Threading.DispatcherPriority.Loaded);
        }

        // <summary>
        /// ComboBoxのPreviewKeyDownイベントのイベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発生元オブジェクト</param>
        /// <param name="e">イベントデータ</param>
        private void ComboBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            AccessibilityHandler.OnComboBoxPreviewKeyDown(sender, e);
        }

        private void FileNameRichTextBox_Loaded(object sender, RoutedEventArgs e)
        {
            // Paste handling comes from RichTextBoxManager and is added each time the box raises
            // Loaded.
            RichTextBoxManager.AddPasteHandler(FileNameRichTextBox);
        }

        private FileSaveSettingViewModel GetFileSaveSettingViewModel()
        {
            FileSaveSettingViewModel fileSaveSetting = null;

            // The save, e-mail and open-with-application (the Image key's page) view models carry
            // a FileSaveSettingViewModel; any other data context, including null, gives null.
            switch (this.DataContext)
            {
                case SaveActionSettingViewModel saveActionSettingViewModel:
                    fileSaveSetting = saveActionSettingViewModel.FileSaveSettingViewModel;
                    break;
                case EmailActionSettingViewModel emailActionSettingViewModel:
                    fileSaveSetting = emailActionSettingViewModel.FileSaveSettingViewModel;
                    break;
                case OpenByAppActionSettingViewModel openByAppActionSettingViewModel:
                    fileSaveSetting = openByAppActionSettingViewModel.FileSaveSettingViewModel;
                    break;
                default:
                    break;
            }

            return fileSaveSetting;
        }
    }
}
