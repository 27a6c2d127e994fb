/*
 * Code-behind for a modal MahApps message dialog. On load it disables content transitions and
 * hides the window from the taskbar, and MetroWindow_Loaded writes a trace log entry.
 */
using MahApps.Metro.Controls;
using Elravo.Common.Log;
using Elravo.UI.Wpf.Views.Helper;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Threading;

namespace Elravo.UI.Wpf.Views.CommonMessageModalDialog
{
    /// 共通メッセージ表示モーダルダイアログ
    public partial class CommonMessageModalDialog : MetroWindow, IComponentConnector
    {
        /// <summary>
        /// CommonMessageModalDialogクラスのコンストラクター
        /// </summary>
        public CommonMessageModalDialog()
        {
            InitializeComponent();
            // Both settings wait for Loaded, when the templated MetroContentControl can be
            // reached. The taskbar flag is set even when no control is found.
            Loaded += (s, e) =>
            {
                // WindowのContentを取得
                var metroContentControl = this.Descendants<MetroContentControl>().FirstOrDefault();

                // MetroContentControlのプロパティを設定
                if (metroContentControl != null)
                {
                    metroContentControl.TransitionsEnabled = false;
                }

                ShowInTaskbar = false;
            };
        }

        private async void MetroWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Awaiting inside async void lets the log write complete without holding up the UI
            // thread.
            await LogOutput.GetInstance().WriteAsync(LogOutput.Event.Trace);
        }
    }
}
