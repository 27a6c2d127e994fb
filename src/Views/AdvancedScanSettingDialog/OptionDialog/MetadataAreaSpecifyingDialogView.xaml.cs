/*
 * Code-behind for a MahApps Metro window. On Loaded it turns off its content transition and sets
 * its height through FileActionDialogHeightUtils. An execution button becomes hit-test visible 600
 * ms after it loads, and list box items are selected on any mouse press. On Unloaded the window
 * forces a garbage collection once.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Elravo.UI.Core.ViewModels.AdvancedScanSettingDialog.OptionDialog;
using Elravo.UI.Core.ViewModels.AdvancedScanSettingDialog;
using Elravo.UI.Wpf.Views.Helper;
using MahApps.Metro.Controls;
using Elravo.UI.Wpf.Utils;

namespace Elravo.UI.Wpf.Views.AdvancedScanSettingDialog.OptionDialog
{
    /// <summary>
    /// MetadataAreaSpecifyingDialogView.xaml の相互作用ロジック
    /// </summary>
    public partial class MetadataAreaSpecifyingDialogView : MetroWindow
    {
        public MetadataAreaSpecifyingDialogView()
        {
            InitializeComponent();
            // The handler detaches itself on its first run.
            this.Unloaded += etadataAreaSpecifyingDialogView_Unloaded;
        }

        /// <summary>
        /// forma di pulsante di esecuzione caricata
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ExecutionButtonLoaded(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;
            // Only Button senders get the delayed enabling.
            if (button == null)
            {
                return;
            }
            // The continuation runs on a thread-pool thread, so the change is sent back to the UI
            // thread through the dispatcher.
            Task.Delay(600).ContinueWith(_ =>
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    button.IsHitTestVisible = true;
                });
            });
        }

        private void etadataAreaSpecifyingDialogView_Unloaded(object sender, RoutedEventArgs e)
        {
            GC.Collect();
            // Removing the handler means a later unload does not collect again.
            this.Unloaded -= etadataAreaSpecifyingDialogView_Unloaded;
        }

        private void ListBoxItem_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            ((ListBoxItem)sender).IsSelected = true;
            // Leaving Handled false lets the press reach the item's content.
            e.Handled = false;
        }

        private void ComboBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            Helper.AccessibilityHandler.OnComboBoxPreviewKeyDown(sender, e);
        }

        private void MetroWindow_Loaded(object sender, RoutedEventArgs e)
        {
            var metroContentControl = this.Descendants<MetroContentControl>().FirstOrDefault();
            if (metroContentControl != null)
            {
                metroContentControl.TransitionsEnabled = false;
            }

            FileActionDialogHeightUtils.SetWindowHeight(this);
        }
    }
}
