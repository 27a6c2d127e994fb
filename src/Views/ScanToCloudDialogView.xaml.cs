/*
 * MahApps dialog window that, once loaded, switches off the transition of its first
 * MetroContentControl and sets the window height via FileActionDialogHeightUtils.
 * MetroWindow_Loaded separately writes a TraceView application event log entry.
 */
using MahApps.Metro.Controls;
using Elravo.Common.Log;
using Elravo.UI.Wpf.Utils;
using Elravo.UI.Wpf.Views.Helper;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Elravo.UI.Wpf.Views
{
    public partial class ScanToCloudDialogView : MetroWindow
    {
        public ScanToCloudDialogView()
        {
            InitializeComponent();

            // MahApps.Metroのフェードイン、フェードアウトアニメーションが発火しないの対策: 「ダイアログビューの表示」アニメーションを停止
            this.Loaded += (s, e) => {
                var content = this.Descendants<MetroContentControl>().FirstOrDefault();
                if (content != null)
                    content.TransitionsEnabled = false;
                // The height is applied inside Loaded, once the element tree exists, and it does
                // not depend on the null check above.
                FileActionDialogHeightUtils.SetWindowHeight(this);
            };
        }

        private async void MetroWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Log output: 運用イベントログ出力
            await LogOutput.GetInstance().WriteAsync(LogOutput.Event.アプリケーション, "TraceView");
        }
    }
}
