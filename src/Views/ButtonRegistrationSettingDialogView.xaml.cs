/*
 * Code-behind for the button registration settings dialog: on load it disables the content
 * transition and caps the window height, and it passes combo box key presses to a shared
 * accessibility handler. It also writes a usage log entry when loaded. Closing is refused while
 * ApplicationService reports that the application cannot close.
 */
using MahApps.Metro.Controls;
using Elravo.Common.Log;
using Elravo.UI.Core.Services;
using Elravo.UI.Wpf.Services;
using Elravo.UI.Wpf.Utils;
using Elravo.UI.Wpf.Views.Helper;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Elravo.UI.Wpf.Views
{
	/// <summary>
	/// Interaction logic for ButtonRegistrationSettingDialogView.xaml
	/// </summary>
	public partial class ButtonRegistrationSettingDialogView : MetroWindow
	{
		public ButtonRegistrationSettingDialogView()
		{
			InitializeComponent();

			// スイッチダイアログ表示アニメーションをOFF
			Loaded += delegate
			{
				// Only the first MetroContentControl found is changed; if there is none, the step
				// is skipped and the height cap still runs.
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

				// Runs after the transition is disabled, so the maximum height is set once the
				// window has loaded.
				FileActionDialogHeightUtils.SetWindowHeight(this);
			};
		}

		/// <summary>
		/// ComboBox のプレビューキーダウンイベント
		/// </summary>
		/// <param name="sender">イベント発生元オブジェクト</param>
		/// <param name="e">キーイベント引数</param>
		private void ComboBox_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			// All key handling is delegated; this view adds no key logic of its own.
			AccessibilityHandler.OnComboBoxPreviewKeyDown(sender, e);
		}

		private async void MetroWindow_Loaded(object sender, RoutedEventArgs e)
		{
			await LogOutput.GetInstance().WriteAsync(LogOutput.Event.UsageLog, "TraceView", 1u, null, null);
		}

		/// <summary>
		/// ボタン登録設定ダイアログが閉じられる直前に呼ばれるイベント
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">CancelEventArgs</param>
		private void Window_Closing(object sender, CancelEventArgs e)
		{
			// ダイアログの終了禁止条件を満たしているかどうかを確認する
			bool b =  ApplicationService.Instance.CanClose();

			// こちらの常態が false になれば、ダイアログは閉じさせなくなります
			e.Cancel = !b;
		}
	}
}
