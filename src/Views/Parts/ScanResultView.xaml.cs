/*
 * Code-behind for the scan result list. It forces a garbage collection when the view unloads and
 * stops the item panel from scrolling elements into view on request.
 */
using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using Elravo.UI.Core.DisplayObjects;
using Elravo.UI.Core.ViewModels;

namespace Elravo.UI.Wpf.Views.Parts
{
    /// <summary>
    /// ScanResultView.xaml の相互作用ロジック
    /// </summary>
    public partial class ScanResultView
    {
        public ScanResultView()
        {
            InitializeComponent();

            Unloaded += ScanResultView_Unloaded;
        }

        /// <summary>
        /// SCAN結果VIEWのアンロード時イベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ScanResultView_Unloaded(object sender, RoutedEventArgs e)
        {
            GC.Collect();
            // Unsubscribing here limits the collection to the first unload, even if the view is
            // loaded again later.
            Unloaded -= ScanResultView_Unloaded;
        }

        /// <summary>
        /// ListBox内の要素への一斉アクセスを防ぐためのイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UniformGrid_RequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
        {
            // Marking the request handled keeps the containing list from scrolling to each element
            // that asks to be brought into view.
            e.Handled = true;
        }
    }
}
