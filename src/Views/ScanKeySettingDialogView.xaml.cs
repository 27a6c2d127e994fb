/*
 * MahApps dialog window that switches off its content transition once loaded, and writes a
 * TraceView entry to the アプリケーション event log from MetroWindow_Loaded.
 */
using MahApps.Metro.Controls;
using Elravo.Common.Log;
using Elravo.UI.Wpf.Views.Helper;
using System.Linq;
using System.Windows;

namespace Elravo.UI.Wpf.Views
{
    public partial class ScanKeySettingDialogView : MetroWindow
    {
        public ScanKeySettingDialogView()
        {
            InitializeComponent();

            // MahApps.Metroのフェードイン、フェードアウトアニメーションが発火しないの対策: 「ダイアログビューの表示」アニメーションを停止
            this.Loaded += (s, e) => {
                // With no MetroContentControl in the window, FirstOrDefault gives null and the
                // null check skips the change.
                var content = this.Descendants<MetroContentControl>().FirstOrDefault();
                if (content != null)
                    content.TransitionsEnabled = false;
            };
        }

        private async void MetroWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Log output: 運用イベントログ出力
            await LogOutput.GetInstance().WriteAsync(LogOutput.Event.アプリケーション, "TraceView");
        }
    }
}
