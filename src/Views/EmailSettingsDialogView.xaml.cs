/*
 * Code-behind for the email settings window: on load it disables the content transition, then caps
 * the window's maximum height, and it writes a usage log entry when loaded.
 */
using MahApps.Metro.Controls;
using Elravo.Common.Log;
using Elravo.UI.Wpf.Services;
using Elravo.UI.Wpf.Utils;
using Elravo.UI.Wpf.Views.Helper;
using System.Linq;
using System.Windows;

namespace Elravo.UI.Wpf.Views
{
	/// <summary>
	/// Interaction logic for EmailSettingsDialogView.xaml
	/// </summary>
	public partial class EmailSettingsDialogView : MetroWindow
	{
		public EmailSettingsDialogView()
		{
			InitializeComponent();

			// スイッチダイアログ表示アニメーションをOFF
			Loaded += delegate
			{
				// Looks for the first MetroContentControl; a null result skips the transition
				// change, but the height cap below still runs.
				var metroContentControl = this.Descendants<MetroContentControl>().FirstOrDefault();
				if (metroContentControl != null)
				{
					// 以下イベントを登録しないとTransitionsEnabledが効かない
					// System.ArgumentNullException:
					// Value cannot be null.Parameter name: value
					// 参考：https://stackoverflow.com/questions/13151880/
					// mahapps-metro-how-do-i-disable-animation-transition-on-metrowindow
					metroContentControl.TransitionsEnabled = false;
				}

				// Emailのウィンドウの最大高さを制御
				FileActionDialogHeightUtils.SetWindowHeight(this);
			};
		}

		/// <summary>
		/// Awaited inside an async void handler, so the window goes on loading while the log entry
		/// is written.
		/// </summary>
		private async void MetroWindow_Loaded(object sender, RoutedEventArgs e)
		{
			// Email setting一覧に表示される設定面
			await LogOutput.GetInstance().WriteAsync(LogOutput.Event.UsageLog, "TraceView", 1u, null, null);
		}
	}
}
