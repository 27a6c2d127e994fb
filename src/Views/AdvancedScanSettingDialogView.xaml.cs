/*
 * Code-behind for the advanced scan settings window: once loaded it turns off the content
 * transition, runs the view model's load command, fixes the minimum height from the measured
 * height and then caps the maximum height. Closing is decided by the view model, and keyboard
 * focus on the menu list is passed on to the selected item.
 */
using MahApps.Metro.Controls;
using Elravo.Common.Log;
using Elravo.UI.Core.ViewModels.AdvancedScanSettingDialog;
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
	/// Interaction logic for AdvancedScanSettingDialogView.xaml
	/// </summary>
	public partial class AdvancedScanSettingDialogView : MetroWindow
	{
		public AdvancedScanSettingDialogView()
		{
			InitializeComponent();

			Loaded += delegate
			{
				// Only the first MetroContentControl found is changed; if there is none, the
				// transition step is skipped but the steps below still run.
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
				(DataContext as AdvancedScanSettingViewModel)?.ViewLoadedCommand?.Execute();

				// 最小ウィンドウ高さ設定
				if ((ActualHeight - 14) > MinHeight)
				{
					// Example: with ActualHeight 600 and MinHeight 400, MinHeight becomes 586; if
					// the result is not larger, MinHeight keeps its earlier value.
					MinHeight = ActualHeight - 14;
				}

				// 最大ウィンドウ高さ設定
				FileActionDialogHeightUtils.SetWindowHeight(this);
			};
		}

		private async void MetroWindow_Loaded(object sender, RoutedEventArgs e)
		{
			await LogOutput.GetInstance().WriteAsync(LogOutput.Event.UsageLog, "TraceView", 1u, null, null);
		}

		/// <summary>
		/// Advanced Scan Setting画面を閉じる前に呼ばれるイベント
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">CancelEventArgs</param>
		private void MetroWindow_Closing(object sender, CancelEventArgs e)
		{
			// True from OnClosing sets Cancel and keeps the window open; false lets it close.
			e.Cancel = (DataContext as AdvancedScanSettingViewModel).OnClosing();
		}

		/// <summary>
		/// キーボードのフォーカスが変化したときに呼ばれるイベントを上書きして、
		/// メインメニューから離れるときまたは入ってきたときに内容に合わせて表示を変更できるようにする
		/// </summary>
		/// <param name="sender">イベント発生元</param>
		/// <param name="e">フォーカス変更イベント引数</param>
		private void menuList_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			// 基底クラスの同名メソッドを呼び出すように変更
			base.OnGotKeyboardFocus(e);
			// 起動時にもBorderColorを変えたいのでここで選択中の項目をFocusする
			if (menuList.SelectedItem != null && menuList.ItemContainerGenerator.Status == System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated)
			{
				// Runs through the dispatcher so the item is focused after this handler returns;
				// if the container is not a ListViewItem, focus does not change.
				Dispatcher.InvokeAsync(() =>
				{
					(menuList.ItemContainerGenerator.ContainerFromItem(menuList.SelectedItem) as ListViewItem)?.Focus();
				});
			}
		}
	}
}
