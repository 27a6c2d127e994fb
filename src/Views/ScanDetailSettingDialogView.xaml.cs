/*
 * MahApps dialog window that switches off the transition of its first MetroContentControl once
 * loaded, while MetroWindow_Loaded separately writes a TraceView entry to the アプリケーション event log.
 */
using MahApps.Metro.Controls;
using Elravo.Common.Log;
using Elravo.UI.Wpf.Views.Helper;
using System.Linq;
using System.Windows;

namespace Elravo.UI.Wpf.Views
{
    public partial class ScanDetailSettingDialogView : MetroWindow
    {
        public ScanDetailSettingDialogView()
        {
            InitializeComponent();

            // MahApps.Metroのフェードイン、フェードアウトアニメーションが発火しないの対策: 「ダイアログビューの表示」アニメーションを停止
            this.Loaded += (s, e) => {
                // Descendants comes from Views.Helper; only the first match is changed, and when
                // there is no match the result is null and the step is skipped.
                var metroContnet = this.Descendants<MetroContentControl>().FirstOrDefault();
                if (metroContnet != null)
                    metroContnet.TransitionsEnabled = false;
            };
        }

        private async void MetroWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Log output: 運用イベントログ出力
            await LogOutput.GetInstance().WriteAsync(LogOutput.Event.アプリケーション, "TraceView");
        }
    }
}
