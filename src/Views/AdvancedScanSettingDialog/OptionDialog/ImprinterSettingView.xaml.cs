/*
 * Code-behind for a user control with a rich text box for the imprinter print string. When the box
 * loads, it gets a paste handler, and the view model's PrintString is initialised from
 * ImprinterString of the current scan display setting. That initialisation is queued on the
 * dispatcher.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Elravo.UI.Core.ViewModels.AdvancedScanSettingDialog.OptionDialog;

namespace Elravo.UI.Wpf.Views.AdvancedScanSettingDialog.OptionDialog
{
    /// <summary>
    /// ImprinterSettingView.xaml の相互作用ロジック
    /// </summary>
    public partial class ImprinterSettingView : UserControl
    {
        /// <summary>Introduzione di ImprinterSettingView.</summary>
        public ImprinterSettingView()
        {
            this.InitializeComponent();
        }

        private void PrintStringRichTextBox_Loaded(object sender, RoutedEventArgs e)
        {
            Helper.RichTextBoxManager.AddPasteHandler(this.PrintStringRichTextBox);
            var vm = this.DataContext as ImprinterSettingViewModel;
            // Loaded priority runs Init after the current load pass. The view model is read before
            // queuing, so Init uses the DataContext held at load time.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                vm.PrintString.Init(vm.CurrentUIScanDisplaySetting.ImprinterString, this.PrintStringRichTextBox);
            }), System.Windows.Threading.DispatcherPriority.Loaded);
        }

        private void ComboBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            Helper.AccessibilityHandler.OnComboBoxPreviewKeyDown(sender, e);
        }
    }
}
