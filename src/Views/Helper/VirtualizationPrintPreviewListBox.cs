/*
 * Chooses the image decode width for a print-preview list, lowering it on machines with 4 GB of
 * physical memory or less; the width is recomputed each time the base class reads it.
 */
using Microsoft.VisualBasic.Devices;
using Elravo.UI.Core.ViewModels;
using System.Windows.Controls;

namespace Elravo.UI.Wpf.Views.Helper
{
    /// <summary>
    /// 印刷プレビューリストボックスのヘルパークラス
    /// </summary>
    public class VirtualizationPrintPreviewListBox : VirtualizationListBox
    {
        /// <summary>
        /// 仮想化用デコード幅取得プロパティ
        /// </summary>
        protected override int DecodePixelWidth { get => this.GetDecodePixelWidth(); }

        /// <summary>
        /// 仮想化用デコード幅取得します
        /// </summary>
        private int GetDecodePixelWidth()
        {
            int decodePixelWidth = 2000;
            object viewModel = this.FindVisualAncestor<UserControl>()?.DataContext;

            // Example: 2000 becomes 1000 when a view model is found and memory is 4 GB or less,
            // then 500 when it is a PrintPreviewViewModel with more than two columns.
            if (viewModel != null && new ComputerInfo().TotalPhysicalMemory <= (4 * (ulong)1024 * (ulong)1024 * (ulong)1024)) // 4GB以下
            {
                decodePixelWidth /= 2;

                PrintPreviewViewModel printPreviewViewModel = viewModel as PrintPreviewViewModel;
                if (printPreviewViewModel != null && printPreviewViewModel.Column > 2)
                {
                    decodePixelWidth /= 2;
                }
            }

            return decodePixelWidth;
        }
    }
}
