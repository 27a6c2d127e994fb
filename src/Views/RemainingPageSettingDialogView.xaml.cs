/*
 * Sets up a MahApps dialog window that, once loaded, switches off the content transition of its
 * first MetroContentControl and writes a TraceView entry to the アプリケーション event log.
 */
using MahApps.Metro.Controls;
using Elravo.Common.Log;
using Elravo.UI.Wpf.Views.Helper;
using System.Linq;
using System.Windows;

namespace Elravo.UI.Wpf.Views
{
    public partial class RemainingPageSettingDialogView : MetroWindow
    {
        public RemainingPageSettingDialogView()
        {
            InitializeComponent();

            // MahApps.Metroのフェードイン、フェードアウトアニメーションが発火しないの対策: 「ダイアログビューの表示」アニメーションを停止
            this.Loaded += async (s, e) => {
                // FirstOrDefault yields null when the window holds no MetroContentControl, and the
                // null check then leaves everything as is.
                var content = this.Descendants<MetroContentControl>().FirstOrDefault();
                if (content != null)
                    content.TransitionsEnabled = false;

                // Log output: 運用イベントログ出力
                await LogOutput.GetInstance().WriteAsync(LogOutput.Event.アプリケーション, "TraceView");
            };
        }
    }
}
