/*
 * Shows the device selection dialog: Show stores the caller's listener, starts the network and USB
 * device searches behind a progress indicator, then opens a modal SelectDeviceView with a new
 * SelectDeviceViewModel that receives this service. The view model can get the listener through
 * GetListener and close the window through Dismiss.
 */
using System;
using System.Collections.Specialized;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using MvvmCross.Platform;
using MvvmCross.Platform.Core;
using Elravo.UI.Core;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ViewModels;
using Elravo.UI.Wpf.Properties;
using Elravo.UI.Wpf.Views;
using Window = System.Windows.Window;

namespace Elravo.UI.Wpf.Services
{
	/// <summary>
	///     デバイス選択ダイアログ表示クラス。
	/// </summary>
	public class SelectDeviceDialogService : MvxMainThreadDispatchingObject, ISelectDeviceDialogService
	{
		/// <summary>
		/// Milliseconds the indicator stays up before a found device may close it; the count starts
		/// when the background task starts, not when the indicator appears.
		/// </summary>
		private static readonly int minIndicatorDisplayTime = 1000;
		/// <summary>
		/// Extra milliseconds waited after the first second, so with no device found the indicator
		/// closes about 1000 + 9000 = 10000 ms after the task starts.
		/// </summary>
		private static readonly int maxIndicatorDisplayTime = 9000;

		private ISelectDeviceDialogListener listener;
		/// <summary>
		/// Stays null until ShowSelectDeviceView creates the view.
		/// </summary>
		private SelectDeviceView window;

		public void Show(ISelectDeviceDialogListener listener)
		{
			this.listener = listener;
			var selectDeviceViewModel = new SelectDeviceViewModel(this);
			// The indicator is shown first; the view opens only after StartSearchAndShowIndicator
			// returns.
			StartSearchAndShowIndicator(selectDeviceViewModel);
			ShowSelectDeviceView(selectDeviceViewModel);
		}

		/// <summary>
		///     端末検索を開始しインジケータを表示する
		/// </summary>
		/// <param name="selectDeviceViewModel"></param>
		public void StartSearchAndShowIndicator(SelectDeviceViewModel selectDeviceViewModel)
		{
			var circleIndicatorDialogService = Mvx.Resolve<ICircleIndicatorDialogService>();
			// Shared by the task and the handler: the handler closes the indicator only after the
			// task sets this flag.
			var isPassedMinIndicatorDisplayTime = false;

			// 最低1秒間はデバイスが見つかってもインジケータを表示する
			// 表示しているインジケータを非表示にするのに最大9秒待機する
			//(本来は表示開始時点からカウントして1秒後を基準とする必要あるがちょっと面倒なので、
			// メソッド内の表示処理終了部分でカウントを開始する設計で妥協する)
			var waitMinIndicatorDisplayTime = new Task(() =>
			{
				Thread.Sleep(minIndicatorDisplayTime);
				isPassedMinIndicatorDisplayTime = true;
				// Covers devices found during the first second, whose Add events the handler
				// ignored.
				if (selectDeviceViewModel.NetworkDeviceSearchResultViewModel.FoundDevicePool.Count > 0 ||
				    selectDeviceViewModel.UsbDeviceSearchResultViewModel.FoundDevicePool.Count > 0)
				    // 最初からデバイスが見つかってたらすぐにインジケータ処理完了させる
				{
					IndicatorDismissProcess(selectDeviceViewModel, circleIndicatorDialogService);
					return;
				}
				Thread.Sleep(maxIndicatorDisplayTime);
				IndicatorDismissProcess(selectDeviceViewModel, circleIndicatorDialogService);
			});

			// 検索結果の項目が追加されたのを検知してインジケータ処理を終了する
			NotifyCollectionChangedEventHandler foundDevicePoolChangedHandler =
				(sender, e) =>
				{
					// Each qualifying Add calls IndicatorDismissProcess again, so it may run
					// several times, including once more when the task ends.
					if (e.Action == NotifyCollectionChangedAction.Add && isPassedMinIndicatorDisplayTime)
					    // コレクションに追加されたとき(リストにデバイスが検索されたとき)
					{
						IndicatorDismissProcess(selectDeviceViewModel, circleIndicatorDialogService);
					}
				};
			// One handler watches both pools, so a device from either search can close the
			// indicator.
			selectDeviceViewModel.NetworkDeviceSearchResultViewModel.FoundDevicePool.CollectionChanged +=
				foundDevicePoolChangedHandler;
			selectDeviceViewModel.NetworkDeviceSearchResultViewModel.StartSearch();

			selectDeviceViewModel.UsbDeviceSearchResultViewModel.FoundDevicePool.CollectionChanged +=
				foundDevicePoolChangedHandler;
			selectDeviceViewModel.UsbDeviceSearchResultViewModel.StartSearch();
			waitMinIndicatorDisplayTime.Start();
			circleIndicatorDialogService.Show(Resources.DEV_SEARCHING_DEVICE_MESSAGE);

			// Removed once Show returns, so later additions no longer call
			// IndicatorDismissProcess.
			selectDeviceViewModel.NetworkDeviceSearchResultViewModel.FoundDevicePool.CollectionChanged -=
				foundDevicePoolChangedHandler;
			selectDeviceViewModel.UsbDeviceSearchResultViewModel.FoundDevicePool.CollectionChanged -=
				foundDevicePoolChangedHandler;
		}

		/// <summary>
		///     各検索結果の内容をViewModelに確実に反映させる処理
		/// </summary>
		private void IndicatorDismissProcess(SelectDeviceViewModel selectDeviceViewModel,
			ICircleIndicatorDialogService circleIndicatorDialogService)
		{
			// ★nugetパッケージのアップデートを行った際にPropertyChangedのタイミングが変わり始めたのでこの位置に。(不具合回避のため)
			selectDeviceViewModel.NetworkDeviceSearchResultViewModel.SyncFoundDeviceInfoColection();
			// ★nugetパッケージのアップデートを行った際にPropertyChangedのタイミングが変わり始めたのでこの位置に。(不具合回避のため)
			selectDeviceViewModel.UsbDeviceSearchResultViewModel.SyncFoundDeviceInfoColection();
			// ★先に少数の検出データが発生した時点に初期値をセットされてしまうためこのタイミングで更新
			selectDeviceViewModel.UpdateUnderSelectedConnectionTypeIfNeeded();

			// Callers run on the task thread or in collection events, so closing the indicator is
			// sent to the main thread.
			InvokeOnMainThread(() => { circleIndicatorDialogService.Dismiss(); });
		}

		public ISelectDeviceDialogListener GetListener()
		{
			return listener;
		}

		public void Dismiss()
		{
			// The field is not cleared after closing.
			if (window != null)
			{
				window.Close();
			}
		}

		private void ShowSelectDeviceView(SelectDeviceViewModel selectDeviceViewModel)
		{
			window = new SelectDeviceView();
			window.DataContext = selectDeviceViewModel;
			// Owned by the main window and kept off the taskbar; ShowDialog blocks until the
			// window closes.
			window.Owner = Application.Current.MainWindow;
			window.ShowInTaskbar = false;
			window.ShowDialog();
		}
	}
}
