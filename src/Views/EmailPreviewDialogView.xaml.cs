/*
 * Code-behind for the email preview dialog: once loaded it turns off the content transition and
 * starts a usage log write without awaiting it.
 */
using MahApps.Metro.Controls;
using Elravo.Common.Log;
using Elravo.UI.Wpf.Services;
using Elravo.UI.Wpf.Views.Helper;
using System.Linq;
using System.Windows;

namespace Elravo.UI.Wpf.Views
{
	/// <summary>
	/// プレビューダイアログビュー
	/// </summary>
	public partial class EmailPreviewDialogView : MetroWindow
    {
        /// <summary>
        /// プレビューダイアログビューコンストラクタ
        /// </summary>
        public EmailPreviewDialogView()
        {
            InitializeComponent();

            // スイッチダイアログ表示アニメーションをOFF
            Loaded += delegate
            {
                var metroContentControl = this.Descendants<MetroContentControl>().FirstOrDefault();
                // A null result means the window has no such control, and the transition stays as
                // it is.
                if (metroContentControl != null)
                {
                    // 以下イベントを登録しないとTransitionsEnabledが効かない
                    // System.ArgumentNullException:
                    // Value cannot be null.Parameter name: value
                    // 参考：https://stackoverflow.com/questions/13151880/
                    // mahapps-metro-how-do-i-disable-animation-transition-on-metrowindow
                    metroContentControl.TransitionsEnabled = false;
                }
            };
        }
        /// <summary>
        /// Unlike the other views here, this handler is synchronous and discards the task, so the
        /// log write runs on its own and any failure is not observed in this method.
        /// </summary>
        private void MetroWindow_Loaded(object sender, RoutedEventArgs e)
        {
			// プレビューダイアログに表示される設定面
			_ = LogOutput.GetInstance().WriteAsync(LogOutput.Event.UsageLog, "TraceView", 1u, null, null);

		}
    }
}
