/*
 * MahApps dialog window that, once loaded, switches off its content transition and then sizes
 * itself through FileActionDialogHeightUtils. It logs a TraceView application event and routes
 * ComboBox key presses through the shared AccessibilityHandler.
 */
using MahApps.Metro.Controls;
using Elravo.Common.Log;
using Elravo.UI.Wpf.Utils;
using Elravo.UI.Wpf.Views.Helper;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Elravo.UI.Wpf.Views
{
    public partial class ScanSaveDialogView : MetroWindow
    {
        public ScanSaveDialogView()
        {
            InitializeComponent();

            // MahApps.Metroのフェードイン、フェードアウトアニメーションが発火しないの対策: 「ダイアログビューの表示」アニメーションを停止
            this.Loaded += (s, e) => {
                var content = this.Descendants<MetroContentControl>().FirstOrDefault();
                if (content != null)
                    content.TransitionsEnabled = false;

                // The height is set inside Loaded, after InitializeComponent has built the element
                // tree, and it runs even when no MetroContentControl was found.
                FileActionDialogHeightUtils.SetWindowHeight(this);
            };
        }

        private async void MetroWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Log output: 運用イベントログ出力
            await LogOutput.GetInstance().WriteAsync(LogOutput.Event.アプリケーション, "TraceView");
        }

        /// <summary>
        /// A preview (tunneling) key event reaches this handler before the ComboBox handles the key
        /// itself, so the shared AccessibilityHandler sees the key first.
        /// </summary>
        private void ComboBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            AccessibilityHandler.OnComboBoxPreviewKeyDown(sender, e);
        }
    }
}
