using Elravo.Common.Log;
using Elravo.Functions.WF;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ViewModels;
using Elravo.UI.Shared.Wpf;
using Elravo.UI.Wpf.Services;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Elravo.UI.Wpf.PushScan
{
	/// <summary>
	/// Push Scan（プッシュスキャン）機能のリクエストパーサー
	/// </summary>
	public class RequestParser
	{
		/// <summary>
		/// コマンドリクエスト時のイベント
		/// </summary>
		public static void CommandRequestEvent(object o, SHCNamedPipeServer.DataReceivedEventArgs eventArgs)
		{
			// The payload is captured before the background task starts, so the task works only on
			// this request's data.
			var dataObj = eventArgs.ReceivedData;

			// 別スレッドでコマンドを実行
			// 処理中は終了すると別プロセスに不整合を引き起こすため、
			// シャットダウン防止機能を追加しておく
			_ = Task.Run(async () =>
			{
				// The shutdown guard is registered before any parsing, so closing is checked for
				// the whole life of this request. The same delegate instance is returned so that
				// exactly this one can be removed later.
				var func = AddCanCloseFunction();
				// This stays null for cancel requests, unknown data types and payloads that fail
				// to deserialize. Only a start command leaves work to run below.
				WorkflowEventBase eventManager = null;

					// Only data types 0, 2, 3 and 4 are handled. Any other value starts nothing,
					// but the guard is still removed afterwards.
					switch ((int)dataObj.DataType)
					{
						// Push Scan 機能（Wait機能呼び出し「タイマー」で設定した時刻になると本プロセスが起動する等）
						case 0:

							try
							{
								// If the payload fails to deserialize, the error is logged as a
								// trace below and the request is dropped with nothing started.
								var command1 = PushScanCommand.Deserialize(dataObj.Data);

								switch (command1.Command)
								{
									// 開始
									case PushScanCommand.CommandType.StartScan:
										eventManager = new PushScanEventManager(command1);
										break;

									// キャンセル
									case PushScanCommand.CommandType.CancelScan:
										// Cancel acts by ID on work that is already running. No
										// new manager is created, so nothing is awaited after
										// this.
										WorkflowEventBase.Cancel(command1.ID);
										break;
								}
							}
							catch (Exception e)
							{
								await LogOutput.GetInstance().WriteAsync(LogOutput.Event.Trace, string.Empty, 8u, null, LogOutput.ObjectContainer(e));
							}
							break;

					// ワークフロー 
					case 2:

							try
							{
								var command2 = RequestCommand<string>.Deserialize(dataObj.Data);

								switch (command2.Command)
								{
									// 開始
									case RequestCommand<string>.CommandType.Start:
										// The second argument separates plain workflows (false)
										// from the wireless LAN hand-over variant under data type
										// 3 (true).
										eventManager = new WorkflowEventManager(command2, false);
										break;

									// キャンセル
									case RequestCommand<string>.CommandType.Cancel:
										WorkflowEventBase.Cancel(command2.ID);
										break;
								}
							}
							catch (Exception e)
							{
								await LogOutput.GetInstance().WriteAsync(LogOutput.Event.Trace, string.Empty, 8u, null, LogOutput.ObjectContainer(e));
							}
							break;

					// ワークフロー（無線LAN情報引継ぎ用）
					case 3:

							try
							{
								var command3 = RequestCommand<string>.Deserialize(dataObj.Data);

								switch (command3.Command)
								{
									// 開始
									case RequestCommand<string>.CommandType.Start:
										eventManager = new WorkflowEventManager(command3, true);
										break;

									// キャンセル
									case RequestCommand<string>.CommandType.Cancel:
										WorkflowEventBase.Cancel(command3.ID);
										break;
								}
							}
							catch (Exception e)
							{
								await LogOutput.GetInstance().WriteAsync(LogOutput.Event.Trace, string.Empty, 8u, null, LogOutput.ObjectContainer(e));
							}
							break;


					// ボタン登録
					case 4:

							try
							{
								var command =
									RequestCommand<ButtonWorkflowParam>.Deserialize(dataObj.Data);

								switch (command.Command)
								{
									// 開始
									case RequestCommand<ButtonWorkflowParam>.CommandType.Start:
										eventManager = new ButtonRegistrationEventManager(command);
										break;

									// キャンセル
									case RequestCommand<ButtonWorkflowParam>.CommandType.Cancel:
										WorkflowEventBase.Cancel(command.ID);
										break;
								}
							}
							catch (Exception e)
							{
								await LogOutput.GetInstance().WriteAsync(LogOutput.Event.Trace, string.Empty, 8u, null, LogOutput.ObjectContainer(e));
							}
							break;
					}

					// Start is awaited on the background thread, so the guard stays registered
					// until the started work completes.
					if (eventManager != null)
					{
						await eventManager.Start();
					}

					// Remove the function to prevent application from shutting down
					RemoveCanCloseFunction(func);
				});
		}

		/// <summary>
		/// Add a function prevent application from shutting down during the application is doing import process
		/// </summary>
		/// <returns>Returned function instance</returns>
		private static Func<bool> AddCanCloseFunction()
		{
			// The queue is read when closing is attempted, not when the guard is registered.
			// Closing is refused while any queued item exists, including items from other
			// requests.
			Func<bool> func = () =>
			{
				// Check the queue of controller, the status change there not need to perform CanClose functions again
				var setting = QueueManager.GetInstance().GetQueuedItemStatusList();

				// Check the print queue, the status change there not need to perform CanClose functions again
				if (setting.Count() != 0)
				{
					// show error msg
					ShowDenyClosingError();
					// Returning false vetoes the shutdown, and the error dialog appears on every
					// refused attempt.
					return false;
				}

				return true;
			};

			// Add shutdown prevention function
			ApplicationService.Instance.AddCanCloseFunctionListWithThreadSafe(func);
			return func;
		}

		/// <summary>
		/// Remove a prevention function to allow application shutdown
		/// </summary>
		/// <param name="func">Function instance to remove</param>
		private static void RemoveCanCloseFunction(Func<bool> func)
		{
			// Remove shutdown prevention function
			ApplicationService.Instance.RemoveCanCloseFunctionListWithThreadSafe(func);
		}

		/// <summary>
		/// Push Scan（プッシュスキャン）処理中の終了拒否エラーメッセージ表示
		/// </summary>
		private static void ShowDenyClosingError()
		{
			// New instances are built on each refusal, and the dialog is shown with no owner
			// argument.
			ErrorDialogManager dialog = new();
			ErrorMessageService msgService = new();

			dialog.ShowError(msgService.GetPushScanSettingDenyClosingErrorInfo(), null);
		}
	}
}
