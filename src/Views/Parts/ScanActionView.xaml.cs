/*
 * Code-behind for a scan-action picker built on the MvvmCross WPF view. At design time it fills
 * the list with sample actions. At run time, Enter on an open combo box item runs the view model's
 * ActionSelectedCommand with that item's display object. Opening the drop-down moves keyboard
 * focus to the first item, so Enter and the arrow keys work at once. The key handler does nothing
 * unless DataContext is a ScanActionViewModel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using MvvmCross.Wpf.Views;
using Elravo.UI.Core.DisplayObjects;
using Elravo.UI.Core.ValueObjects;
using Elravo.UI.Core.ViewModels;

namespace Elravo.UI.Wpf.Views.Parts
{
    /// <summary>
    /// ScanActionView.xaml の相互作用ロジック
    /// </summary>
    public partial class ScanActionView : MvxWpfView
    {
        public ScanActionView()
        {
            InitializeComponent();

            // The designer has no view model, so sample entries keep the layout visible; at run
            // time ItemsSource is not set here.
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                SetUpDesignStub();
            }
        }

        private void SetUpDesignStub()
        {
            // The entries differ only in title and image; each uses default(ScanAction), a null
            // fourth argument and an empty last string.
            ScanActionCollection.ItemsSource = new List<ScanActionDisplayObject>()
            {
                new ScanActionDisplayObject(default(ScanAction), "Save To Local", "pack://application:,,,/Resources/Image/save_to_local.png",
                                            null, true, ""),
                new ScanActionDisplayObject(default(ScanAction), "Save To Cloud", "pack://application:,,,/Resources/Image/save_to_cloud.png",
                                            null, true, ""),
                new ScanActionDisplayObject(default(ScanAction), "Send Email", "pack://application:,,,/Resources/Image/save_to_local.png",
                                            null, true, ""),
                new ScanActionDisplayObject(default(ScanAction), "Open in Application", "pack://application:,,,/Resources/Image/save_to_local.png",
                                            null, true, ""),
            };
        }

        /// <summary>
        /// ComboBoxのキープレスイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ComboBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // ドロップダウンメニューが開いており、Enterキー押下であれば
            if (sender is ComboBox cmbox && cmbox.IsDropDownOpen && e.Key == Key.Return)
            {
                // Enter pressed on the combo box itself rather than on an item is left to default
                // handling.
                if (!(e.OriginalSource is ComboBoxItem cmbItem)) return;

                if (!(DataContext is ScanActionViewModel vm)) return;
                // The selection is cleared before the command runs, so the combo box acts as a
                // trigger instead of keeping the chosen action shown as selected.
                cmbox.SelectedItem = null;

                // コマンド実行
                vm.ActionSelectedCommand.Execute(cmbItem.DataContext as ScanActionDisplayObject);
            }
        }

        /// <summary>
        /// ドロップダウンメニューのオープンイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ComboBox_DropDownOpened(object sender, EventArgs e)
        {
            // ListBox内の第1要素にフォーカスを移動
            Dispatcher.BeginInvoke(new Action(() =>
            {
                // This is deferred to Render priority because item containers are generated after
                // the drop-down opens. On an empty list ContainerFromIndex(0) gives null, and the
                // pattern check skips the focus.
                if (sender is ComboBox cmbox &&
                    cmbox.ItemContainerGenerator.ContainerFromIndex(0) is ComboBoxItem first) first.Focus();
            }), DispatcherPriority.Render);
        }
    }
}
