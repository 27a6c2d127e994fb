/*
 * Builds a MahApps dialog window that switches off its content transition when loaded, while a
 * separate MetroWindow_Loaded handler writes the TraceView entry to the アプリケーション event log.
 */
using MahApps.Metro.Controls;
using Elravo.Common.Log;
using Elravo.UI.Wpf.Views.Helper;
using System.Linq;
using System.Windows;

namespace Elravo.UI.Wpf.Views
{
    public partial class RemoteSetupInstallErrorDialogView : MetroWindow
    {
        public RemoteSetupInstallErrorDialogView()
        {
            InitializeComponent();
            // MahApps.Metroのフェードイン、フェードアウトアニメーションが発火しないの対策: 「ダイアログビューの表示」アニメーションを停止
            this.Loaded += (s, e) => {
                // Only the first MetroContentControl found is changed; if there is none, the
                // result is null and nothing is done.
                var content = this.Descendants<MetroContentControl>().FirstOrDefault();
                if (content != null)
                    content.TransitionsEnabled = false;
            };
        }

        /// <summary>
        /// Because this is an async void handler, the await hands control back to WPF at once and
        /// the log write finishes later on the UI context.
        /// </summary>
        private async void MetroWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Log output: 運用イベントログ出力
            await LogOutput.GetInstance().WriteAsync(LogOutput.Event.アプリケーション, "TraceView");
        }
    }
}
