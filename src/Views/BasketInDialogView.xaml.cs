/*
 * Code-behind for the basket-in dialog: on load it disables the content transition and writes a
 * usage log entry, and on closing it notifies the view model.
 */
using MahApps.Metro.Controls;
using Elravo.Common.Log;
using Elravo.UI.Core.ViewModels;
using Elravo.UI.Wpf.Services;
using Elravo.UI.Wpf.Views.Helper;
using System.ComponentModel;
using System.Linq;
using System.Windows;

namespace Elravo.UI.Wpf.Views
{
	/// <summary>
	/// ダイアログビュー
	/// </summary>
	public partial class BasketInDialogView : MetroWindow
    {
        /// <summary>
        /// グレーの枠線を持つかどうか
        /// </summary>
        public bool HasGrayBorder => false;

        /// <summary>
        /// 白の枠線を持つかどうか
        /// </summary>
        public bool HasWhiteBorder => false;

        /// <summary>
        /// ダイアログビューコンストラクタ
        /// </summary>
        public BasketInDialogView()
        {
            InitializeComponent();

            // スイッチダイアログ表示アニメーションをOFF
            Loaded += async delegate
            {
                var metroContentControl =
                    this.Descendants<MetroContentControl>().FirstOrDefault();
                if (metroContentControl != null)
                {
                    // 以下イベントを登録しないとTransitionsEnabledが効かない
                    // System.ArgumentNullException:
                    // Value cannot be null.Parameter name: value
                    // 参考：https://stackoverflow.com/questions/13151880/
                    // mahapps-metro-how-do-i-disable-animation-transition-on-metrowindow
                    metroContentControl.TransitionsEnabled = false;
                }
				// Awaited inside the async Loaded handler, so the log write starts only after the
				// transition has been disabled.
				await LogOutput.GetInstance().WriteAsync(LogOutput.Event.UsageLog, "TraceView", 1u, null, null);

			};
		}

        /// <summary>
        /// OnClosing's return value is ignored and e.Cancel is never set, so the dialog closes
        /// whatever the view model does here.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            (DataContext as BasketInDialogViewModel).OnClosing();
        }
    }
}
