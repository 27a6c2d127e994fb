/*
 * Code-behind for the change-application window, which on load turns off the MetroContentControl
 * transition and writes a usage log entry.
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
	/// Interaction logic for ChangetheApplicationView.xaml
	/// </summary>
	public partial class ChangetheApplicationView : MetroWindow
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public ChangetheApplicationView()
		{
			InitializeComponent();

			Loaded += delegate
			{
				// FirstOrDefault returns null when the window has no MetroContentControl, and the
				// null check then skips the setting.
				var metroContentControl =
					this.Descendants<MetroContentControl>().FirstOrDefault();
				if (metroContentControl != null)
				{
					// 以下イベントを登録しないとTransitionsEnabledが効かない
					// System.ArgumentNullException:
					// Value cannot be null.Parameter name: value
					// 参考：https://stackoverflow.com/questions/13151880/mahapps-metro-how-do-i-disable-animation-transition-on-metrowindow
					metroContentControl.TransitionsEnabled = false;
				}
			};
		}

		private async void MetroWindow_Loaded(object sender, RoutedEventArgs e)
		{
			// Awaited inside an async void handler, so the handler returns to its caller before
			// the log write has finished.
			await LogOutput.GetInstance().WriteAsync(LogOutput.Event.UsageLog, "TraceView", 1u, null, null);
		}
	}
}
