/*
 * Turns a push-scan request into a runnable workflow and translates the workflow engine's state
 * and progress callbacks into PushScanState notifications. The constructor reads a serialized
 * workflow from the file named by the request's Param and copies its model name and workflow name
 * into the shared wait and error displays. It then validates the workflow, optionally marks its
 * scan jobs as push scans, and appends the request ID and command as log entries. CreateWorkflow
 * fixes the event type and hands that workflow out. Progress callbacks record errors and the
 * output folder, which the later Failed, Canceled or Finished state callback reads to build its
 * final notification.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MvvmCross.Platform;
using Google.ProtocolBuffers;
using Elravo.Common.DI;
using Elravo.Common.Descriptor;
using Elravo.Common.Descriptor.BaseFunc;
using Elravo.Common.Descriptor.Device;
using Elravo.Common.Descriptor.Workflow;
using Elravo.Common.Error;
using Elravo.Libraries.Common.Util;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ViewModels.WorkflowHandling;
using Elravo.UI.Core.ValueObjects.WorkflowHandling;
using Elravo.Functions.WF;
using Elravo.Functions.WF.Job;
using Elravo.Functions.WF.Job.Input;
using Elravo.UI.Shared.Wpf;
using Elravo.UI.Wpf.Properties;

namespace Elravo.UI.Wpf.PushScan{
    /// <summary>
    /// Workflow状態を管理するクラス
    /// </summary>
    public class WorkflowEventManager : WorkflowEventBase{
        /// <summary>
        /// 引数から渡されたRequestCommand
        /// </summary>
        private RequestCommand<string> data;

        /// <summary>
        /// Workflow名
        /// </summary>
        private string workflowName;

        /// <summary>
        /// 機種ID情報
        /// </summary>
        private DeviceInfoCapability deviceInfoCapability;

        /// <summary>
        /// 機種名(初期化されていなければ空)
        /// </summary>
        private string modelName = string.Empty;

        /// <summary>
        /// Workflowの状態
        /// </summary>
        private Workflow workflow;

        /// <summary>
        /// Job処理中に発生したエラー情報
        /// </summary>
        private List<ErrorInfo> jobErrorInfoList = new List<ErrorInfo>();

        /// <summary>
        /// スキャン処理をユーザーが中断したかどうかを表す
        /// </summary>
        private bool scanCancelByUser = false;

        /// <summary>
        /// アプリケーション設定
        /// </summary>
        private ApplicationSettingService applicationSettingService;

        /// <summary>
        /// 出力先フォルダのパス
        /// </summary>
        private string path;

        /// <summary>
        /// 現在のPushScanの処理状態を表す
        /// </summary>
        private PushScanState.EventType pushScanEventType = PushScanState.EventType.WorkflowOther;

        /// <summary>
        /// ジョブ実行中の表示内容
        /// </summary>
        protected override PushScanState NotifyStateWait { get; set; } = new PushScanState
        {
            ID="",
            AppName = Resources.APP_APPLICATION_NAME,
            MessageBody = string.Empty,
            MessageTitle = Resources.WFL_PUSHWORKFLOW_NOTIFY_WAITING_WORKFLOW_TITLE,
            ModelName = string.Empty,
            PageCount = 0,
            State = PushScanState.StateType.Wait,
        };

        /// <summary>
        /// 汎用エラーの表示内容
        /// </summary>
        protected override PushScanState GenericError { get; set; } = new PushScanState
        {
            ID = "",
            AppName = Resources.APP_APPLICATION_NAME,
            MessageBody =  Resources.APP_INTERNAL_ERROR_TITLE + ": " + Resources.PRT_MEMORY_FULL_ERROR_MESSAGE,
            MessageTitle = string.Empty,
            ModelName = "",
            PageCount = 0,
            State = PushScanState.StateType.Error,
        };

        /// <summary>
        /// WorkflowStateManager
        /// </summary>
        /// <param name="data">
        /// PushScanManagerからの引数</param>
        /// <param name="isPushWorkflow">プッシュスキャンフラグ</param>
        public WorkflowEventManager(RequestCommand<string> data, bool isPushWorkflow = false){
            // The settings service is used only when a workflow finishes, where it adds the
            // scanned count to the running total.
            ISettingStoreToXMLService settingStore = Mvx.Resolve<ISettingStoreToXMLService>();
            applicationSettingService = new ApplicationSettingService(settingStore);

            // Kept for its ID, which is stamped on every notification and logged into the
            // workflow, and for its command, which is logged as the type.
            this.data = data;

            // FileMode.Open requires the file to exist, so a missing workflow file throws here and
            // no manager is built.
            using (FileStream s = new FileStream(data.Param, FileMode.Open)) {
                // Workflow読み込み
                byte[] b = new byte[s.Length];
                // The buffer is sized to the stream length and filled by a single read before the
                // bytes are parsed as a protobuf Workflow.
                s.Read(b, 0, b.Length);
                workflow = Workflow.ParseFrom(b);
                // Taken from the workflow as read, before validation, and used as the message body
                // or title suffix in every notification.
                workflowName = workflow?.Description?.Name;

                // Device info and model name come from the first input job only; when it has no
                // scan parameters or no model name, modelName stays empty.
                deviceInfoCapability = GetDeviceInfoCapability(workflow);
                if (deviceInfoCapability != null && deviceInfoCapability.HasModelName) { modelName = deviceInfoCapability.ModelName; }

                // Both shared displays are instance properties, so filling them here gives every
                // later wait or generic error display for this workflow the same model and
                // workflow name.
                GenericError.ModelName = modelName;

                // タイトルは、一律で「スキャンエラー(使用されたPDF正式名称)」
                GenericError.MessageTitle = Resources.WFL_PUSHWORKFLOW_NOTIFY_ERROR_TITLE + " (" + workflowName + ")";


                // While scanning, the wait display shows the workflow name as its body.
                NotifyStateWait.ModelName = modelName;
                // スキャン Scanning 中は「使用されたPDFの正式名称」をフキダシに出力する #2101353
                NotifyStateWait.MessageBody = workflowName;

                // Workflow name is exists?
                workflow = WorkflowManager.CreateValidatedWorkflow(workflow, true); // プッシュスキャン利用時の制御変更 #2116384

                // フラグを追加 #2116384
                if (isPushWorkflow) {
                    // Scan input jobs are rewritten only when the caller flagged a push workflow;
                    // otherwise the validated workflow goes forward unchanged.
                    workflow = ChangeNormalWorkflowToPushWorkflow(workflow);
                }

                // Workflow ログ情報の書き込み
                Workflow.Builder workflowBuilder = this.workflow.ToBuilder();
                // Two log entries are added in this order: the request ID, then the name of the
                // request command, each under its PushWF key.
                var logParams = new List < (string key, string val) > {(BFirstConstant.PushWF.ID, this.data.ID)};
                logParams.Add((BFirstConstant.PushWF.Type, this.data.Command.ToString()));

                foreach (var (key, val) in logParams) {
                    var builder = WFLog.CreateBuilder();
                    builder.SetKey(key);
                    builder.SetValue(val);
                    // Entries are appended after any log entries the workflow already holds rather
                    // than replacing them.
                    workflowBuilder.LogDictionalyList.Add(builder.Build());
                }
                // The rebuilt workflow, now carrying the log entries, replaces the field and is
                // what CreateWorkflow returns.
                this.workflow = workflowBuilder.Build();
            }
        }

        /// <summary>
        /// CreateWorkflow
        /// </summary>
        /// <returns>内包のWorkflow</returns>
        protected override Workflow CreateWorkflow() {
            // The event type is worked out from the final workflow, so it matches the output jobs
            // of the workflow actually handed out.
            SetPushScanEventType();
            return workflow;
        }

        /// <summary>
        /// プッシュスキャンの処理状態を保持します。
        /// </summary>
        private void SetPushScanEventType() {
            // Example: a single output job of type OutputToFile gives WorkflowFile; two output
            // jobs, even if both write files, or one job of another type, give WorkflowOther.
            if (workflow != null && workflow.OutputJobsCount == 1 &&
                workflow.OutputJobsList[0].GetWorkflowActionType() == WorkflowActionType.OutputToFile) {
                // PushScanのイベントがファイル出力かつ、出力ジョブが1つのときのみ表示する状態にします
                pushScanEventType = PushScanState.EventType.WorkflowFile;
            } else {
                // PushScanのイベントがファイル出力かつ、出力ジョブが1つでなければ表示しない状態にします
                pushScanEventType = PushScanState.EventType.WorkflowOther;
            }
        }

        /// <summary>
        /// インスタントスキャン使用時のWorkflow情報から、プッシュスキャン実行時のWorkflow情報に差し替える。
        /// <param name="workflow">WorkFlow情報</param>
        /// <returns>プッシュスキャン用のWorkFlow情報</returns>
        /// </summary>
        private static Workflow ChangeNormalWorkflowToPushWorkflow(Workflow workflow) {

            // Records whether any input job was rewritten, so that an untouched workflow is
            // returned as the same instance.
            bool isPushWorkflow = false;
            Workflow.Builder workflowBuilder = workflow.ToBuilder();

            for (int i = 0; i < workflow.InputJobsCount; ++i) {
                // Input jobs that yield no scan job parameters are skipped and keep their position
                // and content.
                var scanJobParam = WorkflowJobHelper.CreateScanJobParam(workflow.InputJobsList[i]);
                if (scanJobParam != null) {
                    ScanJobParam.Builder paramBuilder = scanJobParam.ToBuilder();

                    // プッシュスキャン用フラグ設定
                    ScanParam.Builder builder = scanJobParam.ScanParam.ToBuilder();
                    // Only the IsPushScan flag changes; the other scan settings come from the
                    // parsed parameters.
                    builder.SetIsPushScan(true);

                    // ジョブ生成
                    paramBuilder.SetScanParam(builder.Build());
                    // The rewritten job replaces the one at the same index, serialized as a job
                    // for ScanJobExecutor, so the order of the input jobs is kept.
                    workflowBuilder.SetInputJobs(i, CreateSerializedJob(typeof(ScanJobExecutor).FullName, paramBuilder.Build().ToByteString()));
                    isPushWorkflow = true;
                }
            }
            if (isPushWorkflow) {
                return workflowBuilder.Build();
            } else { 
                return workflow;
            }
        } // End of ChangeNormalWorkflowToPushWorkflow()

        /// <summary>
        /// ワークフロー情報からデバイス情報を取得
        /// </summary>
        /// <param name="workflow">WorkFlow情報</param>
        /// <returns>デバイス情報(取得できなければnull)</returns>
        private DeviceInfoCapability GetDeviceInfoCapability(Workflow workflow) {
            // FirstOrDefault passes null when the workflow has no input jobs; parameters without
            // device info also lead to a null result.
            var paramFirst = WorkflowJobHelper.CreateScanJobParam(workflow.InputJobsList.FirstOrDefault());
            if (paramFirst != null && paramFirst.HasDeviceInfo) {
                return paramFirst.DeviceInfo;
            }
            return null;
        }

        /// <summary>
        /// Workflowの開始時にPushScanRequestCommandのIDを返す。
        /// </summary>
        /// <returns>RequestCommandのID</returns>
        protected override string GetShatikuID() {
            // The base class receives the same request ID that is stamped on every notification
            // this manager sends.
            return data.ID;
        }

        /// <summary>
        /// ワークフロー状態通知時のコールバック
        /// </summary>
        /// <param name="state">WorkflowのResultのステート</param>
        protected override void WorkflowStateCallback(WorkflowStateResult state) {

            // States other than Started, Failed, Canceled and Finished leave this null, so no
            // notification is sent for them.
            PushScanState notifyStatus = null;

            switch (state.State) {
                case WorkflowState.Started:
                    // The start notice shows the workflow name under the start title and carries
                    // no output folder.
                    notifyStatus = new PushScanState { 
                        ID = data.ID,
                        AppName = Resources.APP_APPLICATION_NAME,
                        MessageBody = workflowName,
                        MessageTitle = Resources.WFL_PUSHWORKFLOW_NOTIFY_START_WORKFLOW_TITLE,
                        ModelName = modelName,
                        Event = pushScanEventType,
                        State = PushScanState.StateType.InProgress,
                    };
                    break;
                case WorkflowState.Failed:
                case WorkflowState.Canceled:
                    // If no job failure was recorded beforehand, a generic error entry is added so
                    // that there is something to show.
                    if (jobErrorInfoList.Count == 0) {
                        HandleError(ElravoCoreErrorCode.ElravoCoreErrorGeneric);
                    }
                    // Only the most recent recorded error is shown; earlier entries stay in the
                    // list unused.
                    var wfError = jobErrorInfoList[jobErrorInfoList.Count - 1];

                    // scanCancelByUser is set by HandleError for the workflow cancel code and is
                    // never cleared. When it is set, the entry's own title and message are shown
                    // as they are. Otherwise they are joined into the body, so title "A" with
                    // message "B" gives "A: B", and the title becomes the scan error title
                    // followed by the workflow name in parentheses. The folder is whatever
                    // progress last recorded, or null if nothing was recorded.
                    if (scanCancelByUser) {
                        notifyStatus = new PushScanState {
                            ID = data.ID,
                            AppName = Resources.APP_APPLICATION_NAME,
                            MessageBody = wfError.Message,
                            MessageTitle = wfError.Title,
                            ModelName = modelName,
                            Event = pushScanEventType,
                            OutputDirectoryPath = path,
                            State = PushScanState.StateType.Error
                        };
                    } 
                    else { 
                        // プッシュスキャン失敗時のFW上で設定されているタイトルは差し替え
                        notifyStatus = new PushScanState {
                            ID = data.ID,
                            AppName = Resources.APP_APPLICATION_NAME,
                            MessageBody = wfError.Title + ": " + wfError.Message,
                            MessageTitle = Resources.WFL_PUSHWORKFLOW_NOTIFY_ERROR_TITLE + " (" + workflowName + ")",
                            ModelName = modelName,
                            Event = pushScanEventType,
                            OutputDirectoryPath = path,
                            State = PushScanState.StateType.Error
                        };
                    }
                    break;

                case WorkflowState.Finished:
                    // 完了時は、プッシュされた WF 正式名称を出力する #2107407
                    string body = workflowName;
                    // When GetAdditionalMessage returns text, it follows the workflow name after a
                    // blank line made of two CRLF pairs.
                    string additionalMessage = GetAdditionalMessage();
                    if (additionalMessage != null) {
                        body += "\r\n\r\n" + additionalMessage;
                    }
                    var title = Resources.WFL_PUSHWORKFLOW_NOTIFY_COMPLETE_WORKFLOW_TITLE;
                        
                    notifyStatus = new PushScanState { 
                        ID = data.ID,
                        AppName = Resources.APP_APPLICATION_NAME,
                        MessageBody = body,
                        MessageTitle = title,
                        ModelName = modelName,
                        Event = pushScanEventType,
                        OutputDirectoryPath = path,
                        State = PushScanState.StateType.Completed
                    };

                    // スキャン総枚数を加算
                    if (RDI.IsRegistered<ICcCounterService>()) {
                        // The count is added to the total only when a counter service is
                        // registered; without one, the completion notice is still sent.
                        var ccCount = RDI.Resolve<ICcCounterService>().GetCcCount();
                        applicationSettingService.UpdateScanTotalCountForMacro(ccCount);
                    }
                    break;
            }
            
            // Each state callback sends at most one notification, and it is sent after the switch.
            if (notifyStatus != null) NotifyEvent(notifyStatus);
        }

        /// <summary>
        /// ワークフロープログレス通知時のコールバック
        /// </summary>
        /// <param name="progress">WorkflowのResultのプログレス</param>
        protected override void WorkflowProgressCallback(WorkflowProgress progress) {
            PushScanState notifyStatus = null;
            switch (progress.JobState) {
                case JobState.Started:
                case JobState.InProgress:
                    // Only a scan job at the Customize stage produces the progress notice; other
                    // jobs and stages only update the output folder below.
                    if (progress.JobKind == JobKind.ScanJob && progress.Stage == WorkflowStage.Customize) { //スキャン処理の始まり
                        notifyStatus = new PushScanState {
                            ID = data.ID,
                            AppName = Resources.APP_APPLICATION_NAME,
                            MessageBody = workflowName,
                            MessageTitle = Resources.WFL_PUSHWORKFLOW_NOTIFY_START_WORKFLOW_MESSAGE,
                            ModelName = modelName,
                            Event = pushScanEventType,
                            OutputDirectoryPath = "",
                            State = PushScanState.StateType.InProgress,
                        };
                    }

                    if (notifyStatus != null) NotifyEvent(notifyStatus);

                    // The first image path decides the output folder; a null result, a null array
                    // or a null first entry leaves path unchanged.
                    if (progress.JobResult?.ImagePathArray?[0] != null) {
                        var tmpWorkDirPath = Path.Combine(Path.GetTempPath(), "workflowcache");
                        // Paths containing the temp workflowcache folder are ignored, using a
                        // case-sensitive ordinal match. For example, with a temp folder of
                        // C:\Temp\, an image at C:\Temp\workflowcache\p1.jpg is skipped, while
                        // D:\Scans\p1.pdf sets path to D:\Scans.
                        if (progress.JobResult.ImagePathArray[0].IndexOf(tmpWorkDirPath, StringComparison.Ordinal) == -1) {
                            path = Path.GetDirectoryName(progress.JobResult.ImagePathArray[0]);
                        }
                    }
                    break;
                case JobState.Failed:
                case JobState.Canceled:
                    // A missing job result or missing error info falls back to the generic code,
                    // so each failed or canceled job adds at most one error entry.
                    HandleError(progress.JobResult?.ElravoErrorInfo?.ElravoCoreErrorCode ?? ElravoCoreErrorCode.ElravoCoreErrorGeneric);
                    break;
            }
        } // End of WorkflowProgressCallback()

        /// <summary>
        /// エラーコードを基にJobErrorInfoListにエラー情報を追加する。
        /// </summary>
        /// <param name="errorCode">エラーコード</param>
        private void HandleError(ElravoCoreErrorCode errorCode) {
            // Resolved on every call, although only the three mapped branches below use it.
            var func = Mvx.Resolve<IDisplayStringService>();
            
            // Both the function code and the exact cancel code must match. This is the only branch
            // that marks the scan as canceled by the user, and its entry pairs the workflow name
            // with the cancel title.
            if ((long) errorCode.GetFunctionCode() == (long) ElravoFunctionCode.ElravoCoreFunctionWF && // Elravo.Common.Descriptor.ElravoFunctionCode.ElravoCoreFunctionWF 
                errorCode == ElravoCoreErrorCode.ElravoCoreErrorWFCancelResult ) { // Elravo.Common.Error.ElravoCoreErrorCode.ElravoCoreErrorWFCancelResult
                jobErrorInfoList.Add(new ErrorInfo(workflowName, Resources.WFL_PUSHWORKFLOW_NOTIFY_CANCEL_WORKFLOW_TITLE));
                scanCancelByUser = true;//User canceled scanning.
            } else if (errorCode == ElravoCoreErrorCode.ElravoCoreErrorGWAccessCreateDirectoryFailed) { // Elravo.Common.Error.ElravoCoreErrorCode.ElravoCoreErrorGWAccessCreateDirectoryFailed
                // Three codes map to fixed push-scan messages, with their titles looked up by key
                // from the display string service.
                jobErrorInfoList.Add(new ErrorInfo(Resources.WFL_PUSHWORKFLOW_FOLDER_NOT_FOUND_ERROR_MESSAGE, func.GetString("APP_DIRECTORY_NOT_FOUND_ERROR_TITLE")));
            } else if (errorCode == ElravoCoreErrorCode.ElravoCoreErrorPSAuthentication) { // Elravo.Common.Error.ElravoCoreErrorCode.ElravoCoreErrorPSAuthentication 
                jobErrorInfoList.Add(new ErrorInfo(Resources.WFL_PUSHWORKFLOW_FOLDER_ACCESS_ERROR_MESSAGE, func.GetString("APP_ACCESS_UNAUTHORIZED_WRITE_ERROR_TITLE")));
            } else if (errorCode == ElravoCoreErrorCode.ElravoCoreErrorUIAppNotExists) { // Elravo.Common.Error.ElravoCoreErrorCode.ElravoCoreErrorUIAppNotExists
                jobErrorInfoList.Add(new ErrorInfo(Resources.WFL_PUSHWORKFLOW_APP_NOT_FOUND_ERROR_MESSAGE, func.GetString("APP_APPLICATION_NOT_EXISTS_ERROR_TITLE")));
            } else {
                // Any other code is looked up together with the device info, which is null when
                // the first input job carried none; a null result adds nothing to the list.
                var errorInfo = WorkflowExecutor.GetErrorInfo(errorCode
                                                            , deviceInfoCapability
                                                            );
                if(errorInfo != null) {
                    jobErrorInfoList.Add(errorInfo);
                }
            }
        }
    }
}
