/*
 * Runs one push-scan workflow from start to finish and reports its states to another process over
 * a named pipe. Start builds the workflow through the subclass and sends a Wait state. It then
 * enqueues the job with QueueManager and blocks on a ManualResetEvent until the state callback
 * sees Completed, Error or Cancelled. If no Completed or Error state was ever sent through
 * NotifyEvent, Start sends the generic error itself. Running jobs are kept in a static dictionary
 * from request ID to queue register ID, so the static Cancel can remove a job by request ID.
 * ExitFunc, called at the end of Start, drops that entry and forces a shutdown request once no
 * other queued item remains.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting.Metadata;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Elravo.Common.Descriptor.Application;
using Elravo.Common.Descriptor.Element;
using Elravo.Common.Descriptor.Workflow;
using Elravo.Common.Log;
using Elravo.Functions.WF;
using Elravo.Functions.WF.Job.Input;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.Services.Email;
using Elravo.UI.Wpf.Properties;
using Elravo.UI.Shared.Wpf;
using Google.ProtocolBuffers;

namespace Elravo.UI.Wpf.PushScan
{
	/// <summary>
	/// Subclasses supply the workflow, the request ID and the state and progress callbacks; this
	/// class drives the queue, the waiting and the notifications.
	/// </summary>
	public abstract class WorkflowEventBase
	{
		/// <summary>
		/// Each instance has its own copy, and its ID is filled in just before each send.
		/// </summary>
		protected virtual PushScanState GenericError { get; set; } = new PushScanState
		{
			ID = "",
			AppName = Resources.APP_APPLICATION_NAME,
			MessageBody = Resources.SCN_PUSH_SCAN_GENERIC_ERROR_MESSAGE,
			MessageTitle = Resources.SCN_PUSH_SCAN_GENERIC_ERROR_TITLE,
			ModelName = "",
			PageCount = 0,
			State = PushScanState.StateType.Error
		};

		protected virtual PushScanState NotifyStateWait { get; set; } = new PushScanState
		{
			ID = "",
			AppName = Resources.APP_APPLICATION_NAME,
			MessageBody = string.Empty,
			MessageTitle = Resources.SCN_PUSH_SCAN_NOTIFY_WAITING_TITLE2,
			ModelName = "",
			PageCount = 0,
			State = PushScanState.StateType.Wait
		};

		protected abstract Workflow CreateWorkflow();
		/// <summary>
		/// Called several times per run, including for the dictionary key in Start and ExitFunc, so
		/// it must return the same ID each time for the entry to be removed.
		/// </summary>
		protected abstract string GetShatikuID();
		/// <summary>
		/// Runs for each state change the queue reports; an exception from it is logged and does
		/// not keep the wait from ending on a final state.
		/// </summary>
		protected abstract void WorkflowStateCallback(WorkflowStateResult state);
		protected abstract void WorkflowProgressCallback(WorkflowProgress progress);

		protected virtual void NotifyGenericError()
		{
			GenericError.ID = GetShatikuID();
			NotifyEvent(GenericError);
		}

		/// <summary>
		/// Static, so every instance in the process shares this lock and the dictionary below.
		/// </summary>
		protected static  object lockObj = new object();
		protected static Dictionary<string, string> registerIdDictionary = new Dictionary<string, string>();

		protected string registerID;
		/// <summary>
		/// Set by NotifyEvent once a Completed or Error state was sent without an exception, even
		/// if the pipe reply was not OK; Start reads it after the job ends.
		/// </summary>
		private bool IsNotifyEndCalled;
		private bool ShouldShowBlankPageCount;
		public async Task Start()
		{
			var shatikuID = GetShatikuID();
			Workflow workflow = null;

			try
			{
				// CreateWorkflow may throw; the catch reports the generic error and still runs
				// ExitFunc.
				workflow = CreateWorkflow();
			}
			catch (Exception ex)
			{
				NotifyGenericError();
				await LogOutput.GetInstance().WriteAsync(
					LogOutput.Event.EVT_START,
					"WorkflowEventManager fail to create workflow",
					1,
					null,
					LogOutput.ObjectContainer(shatikuID, ex));
				await ExitFunc();
				return;
			}

			//Complete Workflow Creation
			await LogOutput.GetInstance().WriteAsync(
				LogOutput.Event.EVT_START,
				"Requested Workflow Start",
				1,
				null,
				LogOutput.ObjectContainer(shatikuID));

			var scanParam = WorkflowJobHelper.CreateScanParam(workflow.InputJobsList.FirstOrDefault())?.ScanAdvancedSettings;
			// True only when the first input job has advanced scan settings with blank-page
			// discarding and its count display both on; GetAdditionalMessage reads it.
			ShouldShowBlankPageCount = scanParam != null && scanParam.AutoDiscardBlank && scanParam.ShowDiscardedBlankPagesCount;

			Exception exception = null;

			try
			{
				using (var mre = new ManualResetEvent(false)) //マルチスレッドで同時に処理するのでインスタンス化する事
				{
					try
					{
						NotifyStateWait.ID = shatikuID;
						NotifyEvent(NotifyStateWait);

						var asSvc = new ApplicationSettingService(MvvmCross.Platform.Mvx.Resolve<Elravo.UI.Core.Services.ISettingStoreToXMLService>());
						var queue = QueueManager.GetInstance();
						// The returned register ID is what Cancel passes to QueueManager.Remove
						// and what ExitFunc excludes when counting the remaining items.
						registerID = queue.Enqueue(
							workflow,
							state => {
								try
								{
									WorkflowStateCallback(state);
								}
								catch(Exception ex)
								{
									LogOutput.GetInstance().WriteAsync(LogOutput.Event.EVT_ERROR, "", 8, null, LogOutput.ObjectContainer(ex, state)).Wait();
								}
								finally
								{
									// In finally so the waiting Start is released on a final state
									// even when WorkflowStateCallback throws; other states leave
									// the event unset.
									switch (state.State)
									{
										case WorkflowState.Completed:
										case WorkflowState.Error:
										case WorkflowState.Cancelled:
											mre.Set();
											break;
									}
								}
							},
							WorkflowProgressCallback,
							null,
							(System.Action)null,
							(UserAuthenticationInfo)null,
							ApplicationService.Instance.DeviceManager.CurrentDevice.DeviceInfoCapability?.IsHighEndModel ?? false,
							EmailServerSettingService.GetEmailServerSettingInfo()
							);

						lock (lockObj)
						{
							// The key is the request's ID, by which Cancel finds the job, and the
							// value the registerID; Add throws if the same ID is already
							// registered, and that is caught and logged by the inner catch.
							registerIdDictionary.Add(GetShatikuID(), registerID);
						}

						// Waits on a thread-pool thread so the caller's thread is not blocked;
						// WaitOne has no timeout, so the run ends only when a final state arrives.
						await Task.Run(() => mre.WaitOne());

						// The job ended without a Completed or Error state being sent, for example
						// on a Cancelled state the subclass did not report, so the generic error
						// is sent in its place.
						if (!IsNotifyEndCalled)
						{
							GenericError.ID = shatikuID;
							NotifyEvent(GenericError);
							await LogOutput.GetInstance().WriteAsync(
								LogOutput.Event.EVT_START,
								"WorkflowEventManager fail to create workflow",
								1,
								null,
								LogOutput.ObjectContainer(shatikuID));
						}

					}
					catch (Exception ex)
					{
						await LogOutput.GetInstance().WriteAsync(LogOutput.Event.EVT_ERROR, "", 8, null, LogOutput.ObjectContainer(ex));
					}

				}
			}
			catch (Exception ex)
			{
				// Kept so that ExitFunc still runs before it is rethrown.
				exception = ex;
			}

			await ExitFunc();

			if (exception != null)	throw exception;
		}
		protected void NotifyEvent(PushScanState state)
		{
			try
			{
				var sdo = new SHCNamedPipeDataObject();
				sdo.DataType = SHCNamedPipeDataObject.DataTypeEnum.PushScanState;
				sdo.Data = PushScanState.Serialize(state);

				// Each send opens a new client to the pipe on the local machine (".") and blocks
				// on Result, so NotifyEvent is synchronous for its caller.
				var client = new SHCNamedPipeClient("iPSNotifyEventPipe", ".", 30000);
				var res = client.SendDataObjectAsync(sdo).Result;
				if (res!=SHCNamedPipeResult.OK) {
					LogOutput.GetInstance().WriteAsync(LogOutput.Event.EVT_WARNING, "fail to send", 8, null, LogOutput.ObjectContainer(state)).Wait();
				} else {
					LogOutput.GetInstance().WriteAsync(LogOutput.Event.EVT_INFO, "Send to SHC", 1, null, LogOutput.ObjectContainer(state)).Wait();
				}

				if( state.State == PushScanState.StateType.Completed || state.State == PushScanState.StateType.Error ) {
					IsNotifyEndCalled = true;
				}
			}
			catch (Exception ex)
			{
				// Failures are only logged, so a lost notification never throws into Start.
				LogOutput.GetInstance().WriteAsync(LogOutput.Event.EVT_ERROR, "", 8, null, LogOutput.ObjectContainer(ex,state)).Wait();
			}
		}

		public static async Task<bool> CloseApplicationIfNeeded(bool forceClose)
		{
			var mutexObtained = false;
			using (var mutex = new Mutex(false, App.GetNoUIApplicationMutexName()))
			{
				// A zero timeout only tests the mutex without waiting; if it is obtained, it is
				// released at once, nothing is shut down, and the method returns true.
				mutexObtained = mutex.WaitOne(0, false);

				if (!mutexObtained)
				{
					if (forceClose)
					{
						await Application.Current.Dispatcher.BeginInvoke(new Action(() =>{Application.Current.Shutdown();}));
					}
					else
					{
						// Without forceClose, shutdown is requested only when the queue is empty,
						// and false is returned if any item remains.
						using (var queue = QueueManager.GetInstance())
						{
							var itemStatusList = queue.GetQueuedItemStatusList();
							if (itemStatusList.Count == 0)
							{
								// 終了する
								await Application.Current.Dispatcher.BeginInvoke(new Action(() =>
								{
									Application.Current.Shutdown();
								}));
								return true;
							}

							return false;
						}
					}
				}
				else
				{
					mutex.ReleaseMutex();
				}
			}

			return true;
		}

		protected async Task ExitFunc()
		{
			await LogOutput.GetInstance().WriteAsync(LogOutput.Event.EVT_FINISH, "PushScanWorkflow", 1);
			// Counts every queued item whose RegisterID differs from this run's; when registerID
			// is still null, as after a failed CreateWorkflow, items with a non-null RegisterID
			// are counted.
			if ( QueueManager.GetInstance().GetQueuedItemStatusList().Where(x=>x.RegisterID != registerID).Count() ==0 ) {
				await CloseApplicationIfNeeded(true);
			}

			lock(lockObj)
			{
				// Checks for the register ID as a value but removes by the current request ID key;
				// registerID is cleared either way.
				if(registerIdDictionary.ContainsValue(registerID))
				{
					registerIdDictionary.Remove(GetShatikuID());
				}
				registerID = null;
			}
		}

		/// <summary>
		/// commandId is the ID of the request that started the job, by which the dictionary is
		/// keyed.
		/// </summary>
		public  static bool Cancel(string commandId)
		{
			try
			{
				LogOutput.GetInstance().WriteAsync(LogOutput.Event.EVT_START, "PushScan Cancel Request", 1).Wait();

				// Lookup and removal happen under the same lock as registration, and the method
				// returns Remove's result, or false when the ID is not registered or anything
				// throws.
				lock(lockObj)
				{
					if(registerIdDictionary.ContainsKey(commandId))
					{
						var registId = registerIdDictionary[commandId];
						var result = QueueManager.GetInstance().Remove(registId);

						if(result)
						{
							LogOutput.GetInstance().WriteAsync(LogOutput.Event.EVT_FINISH, "Success PushScan Cancel Request", 1).Wait();
						}
						else
						{
							LogOutput.GetInstance().WriteAsync(LogOutput.Event.EVT_FINISH, "Failure PushScan Cancel Request ", 1).Wait();
						}

						return result;
					}
					else
					{
						LogOutput.GetInstance().WriteAsync(LogOutput.Event.EVT_FINISH, "Failure PushScan Cancel Request ", 1).Wait();
						return false;
					}
				}
			}
			catch
			{
				LogOutput.GetInstance().WriteAsync(LogOutput.Event.EVT_FINISH, "Success PushScan Cancel Request", 1).Wait();
				return false;
			}
		}

		protected  static SerializedJob CreateSerializedJob(string jobId, ByteString bstr)
		{
			// Builds an immutable protocol-buffers SerializedJob from the job ID and payload bytes
			// through the generated builder.
			var builder = SerializedJob.CreateBuilder();
			builder.SetJobId(jobId);
			builder.SetJobData(bstr);
			return builder.Build();
		}

		protected string GetAdditionalMessage()
		{
			// Null means no extra message; otherwise BlankPageCount fills placeholder {0} of the
			// display string, so with 2 discarded pages that placeholder shows 2.
			if(!ShouldShowBlankPageCount) return null;
			return string.Format(MvvmCross.Platform.Mvx.Resolve<Elravo.UI.Core.Services.IDisplayStringService>().GetString("SCN_DISCARD_BLANK_RESULT_MESSAGE"), ScanJobExecutor.BlankPageCount);
		}
	}
}
