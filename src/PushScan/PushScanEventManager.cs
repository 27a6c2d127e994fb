/*
 * Builds and monitors a local push-scan workflow for one push-scan command, then reports its
 * progress as PushScanState notifications. CreateWorkflow looks up the device's push-scan
 * settings, first from the device manager and otherwise from defaults built from the command info.
 * It turns the selected scan key into a scan input job and a save job, and for email and
 * image-style keys it adds a mail or open-by-application output job. WorkflowProgressCallback and
 * WorkflowStateCallback then receive the run's events and share the fields totalPage, errorCode
 * and htmlRequested. Progress updates those fields, and state changes turn them into start,
 * completion or error notifications, with HandleError supplying the error text. CreateWorkflow has
 * to run before the callbacks, because they read deviceContext, pushScanEventType and
 * fileActionSetting, which only it sets.
 */
using Elravo.Common.Descriptor.Application;
using Elravo.Common.Descriptor.BaseFunc;
using Elravo.Common.Descriptor.Device;
using Elravo.Common.Descriptor.Workflow;
using Elravo.Common.DI;
using Elravo.Common.Error;
using Elravo.Common.Log;
using Elravo.Functions.WF;
using Elravo.Functions.WF.Job;
using Elravo.Functions.WF.Job.Input;
using Elravo.Functions.WF.Job.Output;
using Elravo.Functions.WF.Metadata;
using Elravo.Libraries.Common.Util;
using Elravo.UI.Core.Log;
using Elravo.UI.Core.Services;
using Elravo.UI.Shared.Wpf;
using Elravo.UI.Wpf.Properties;
using Elravo.UI.Wpf.Services;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Elravo.UI.Wpf.PushScan
{
    public class PushScanEventManager : WorkflowEventBase
    {
        /// <summary>
        /// Supplies the ID used in every notification, job and log entry, and the Option string
        /// that CreateWorkflow parses into PushScanCommandInfo.
        /// </summary>
        private PushScanCommand command;
        /// <summary>
        /// Null until CreateWorkflow runs, and also null when the device manager has no context for
        /// the device; later callbacks read DeviceInfoCapability with a null check.
        /// </summary>
        private DeviceContext? deviceContext;
        /// <summary>
        /// Set in CreateWorkflow from the scan key. It is copied into the Event of notifications,
        /// written to the workflow log and used on completion to decide whether the scan count is
        /// updated.
        /// </summary>
        private PushScanState.EventType pushScanEventType;
        /// <summary>
        /// Page count shown in notifications. Starting sets it to 1, main-stage input and output
        /// job progress overwrite it with TotalNum, and error states report its last value.
        /// </summary>
        private int totalPage = 0;
        /// <summary>
        /// Set by WorkflowProgressCallback when the output job reports the unsupported-HTML marker.
        /// On Completed it replaces the normal completion text with the HTML-to-RTF message.
        /// </summary>
        private bool htmlRequested = false;
        /// <summary>
        /// Core error code of the most recent job that failed or was cancelled. It is read only
        /// when the workflow ends Abnormal or Cancelled, and keeps its default value if no job
        /// reported one.
        /// </summary>
        private ElravoCoreErrorCode errorCode;
        private readonly ApplicationSettingService applicationSettingService;
        /// <summary>
        /// The scan key's file action settings, chosen in CreateWorkflow. They go into the save job
        /// and the open job, and are read back through CurrentFileActionParam.
        /// </summary>
        private FileActionSetting? fileActionSetting;
        /// <summary>
        /// fileActionSetting.CurrentFileType に沿った FileActionParam を取得する.
        /// </summary>
        private FileActionParam CurrentFileActionParam =>
            fileActionSetting.ParamsByFileTypeList
                .Where(e => e.FileSaveSetting.FileTypeOption == fileActionSetting.CurrentFileType)
                .First();

        /// <summary>
        /// Resolves the XML setting store through MvvmCross and wraps it in an
        /// ApplicationSettingService. That service is used only on completion, to update the macro
        /// scan total count.
        /// </summary>
        public PushScanEventManager(PushScanCommand command)
        {
            var store = MvvmCross.Platform.Mvx.Resolve<ISettingStoreToXMLService>();
            this.applicationSettingService = new ApplicationSettingService(store);
            this.command = command;
        }

        /// <summary>
        /// Maps the scan key to a notification event type. Email, File and Image map one to one,
        /// and every other key value yields Ocr.
        /// </summary>
        private static PushScanState.EventType ConvertEventType(PushScanCommandInfo cmdInfo)
        {
            switch (cmdInfo.Event)
            {
                case PushScanSettingInfo.Types.ScanKeyType.Email:
                    return PushScanState.EventType.Email;
                case PushScanSettingInfo.Types.ScanKeyType.File:
                    return PushScanState.EventType.File;
                case PushScanSettingInfo.Types.ScanKeyType.Image:
                    return PushScanState.EventType.Image;
                default:
                    return PushScanState.EventType.Ocr;
            }
        }

        /// <summary>
        /// Sends an Error state with the generic push-scan text and a page count of 0, and sets no
        /// output directory. ModelName is null when CreateWorkflow has not set a device context.
        /// </summary>
        protected override void NotifyGenericError()
        {
            PushScanState notifyState = new PushScanState
            {
                ID = command.ID,
                AppName = Resources.APP_APPLICATION_NAME,
                MessageBody = Resources.SCN_PUSH_SCAN_GENERIC_ERROR_MESSAGE,
                MessageTitle = Resources.SCN_PUSH_SCAN_GENERIC_ERROR_TITLE,
                ModelName = deviceContext?.DeviceInfoCapability.ModelName,
                PageCount = 0,
                State = PushScanState.StateType.Error,
            };

            NotifyEvent(notifyState); //エラー通知
        }

        protected override Workflow CreateWorkflow()
        {
            // The parsed command info provides the scan key (Event) and the DeviceInfo used both
            // for the device lookup and for the fallback settings.
            PushScanCommandInfo commandInfo = PushScanCommandInfo.GetPushScanCommandInfo(command.Option);
            pushScanEventType = ConvertEventType(commandInfo); //機能の設定

            // The lookup may return null. The null-conditional check below sends both a missing
            // context and a context without push-scan settings to the fallback branch.
            deviceContext = ApplicationService.Instance.DeviceManager.GetDeviceContext(commandInfo.DeviceInfo);
            PushScanSettingInfo.Types.ScanKeySetting scanKeySetting;
            ScanJobParam scanJobParam;
            if (deviceContext?.PushScanSettingInfo != null)
            {
                #region deviceContext存在の場合
                // The settings list is indexed by the numeric value of the ScanKeyType, so its
                // order must follow the enum's order. A shorter list makes the indexer throw.
                scanKeySetting = deviceContext.PushScanSettingInfo.ScanKeySettingsList[(int)commandInfo.Event];
                fileActionSetting = scanKeySetting.FileActionSetting;

                scanJobParam = CreateScanJob(deviceContext, command, commandInfo);
                #endregion
            }
            else
            {
                #region deviceContextのプッシュスキャン設定情報が無効の場合、ダイアログから受け取ったDeviceInfo情報を使い再度取得を試みる
                // Builds default push-scan settings from the command's DeviceInfo. If that still
                // gives null, the ArgumentException below ends CreateWorkflow without a workflow.
                commandInfo.CreateDeviceDefaultPushScanSettingInfo();

                if (commandInfo.DeviceDefaultPushScanSettingInfo != null)
                {
                    scanKeySetting = commandInfo.DeviceDefaultPushScanSettingInfo.ScanKeySettingsList[(int)commandInfo.Event];
                    fileActionSetting = scanKeySetting.FileActionSetting;

                    scanJobParam = CreateScanJob(command, commandInfo, commandInfo.DeviceInfo, commandInfo.DeviceDefaultPushScanSettingInfo);
                }
                else
                {
                    throw new ArgumentException($"{deviceContext} is not valid.");
                }
                #endregion
            }

            // Each job is serialized with the full type name of its executor, and that name
            // selects which executor runs the job's byte payload.
            SerializedJob inputJob = CreateSerializedJob(typeof(ScanJobExecutor).FullName, scanJobParam.ToByteString());

            // The save job is built for every key. autoCreateDirectory is true, so the output
            // folder is created when it is missing.
            SaveFileToLocalJobParam saveJobParam = CreateSaveFileToLocalJobParam(command, fileActionSetting, true);
            SerializedJob saveJob = CreateSerializedJob(typeof(PushScanSaveFileExecutor).FullName, saveJobParam.ToByteString());

            Workflow.Builder builderWF = Workflow.CreateBuilder();
            // For File, the save job is the final output. For Email, it becomes a filter ahead of
            // the mail job. For Image and every other key, including the one mapped to Ocr, it is
            // a filter ahead of the open-by-application job.
            switch (commandInfo.Event)
            {
                case PushScanSettingInfo.Types.ScanKeyType.File:
                    builderWF.AddInputJobs(inputJob);
                    builderWF.AddOutputJobs(saveJob);
                    break;
                case PushScanSettingInfo.Types.ScanKeyType.Email:
                    builderWF.AddInputJobs(inputJob);
                    builderWF.AddFilterJobs(saveJob);

                    // The mail options come from the parameters whose file type matches
                    // CurrentFileType, and CreateEmailSetting copies them through a builder.
                    EmailSetting emailSetting = CreateEmailSetting(this.CurrentFileActionParam.EmailOption);

                    SerializedJob mailJob = CreateSerializedJob(typeof(SendEmailExecutor).FullName, emailSetting.ToByteString());

                    builderWF.AddOutputJobs(mailJob);
                    break;
                case PushScanSettingInfo.Types.ScanKeyType.Image:
                default:
                    builderWF.AddInputJobs(inputJob);
                    builderWF.AddFilterJobs(saveJob);

                    // This local variable hides the field. It holds a builder copy of the field's
                    // settings, which becomes the open job's payload.
                    FileActionSetting fileActionSetting = CreateFileActionSetting(this.fileActionSetting);

                    SerializedJob openJob = CreateSerializedJob(typeof(OpenByApplicationExecutor).FullName, fileActionSetting.ToByteString());

                    builderWF.AddOutputJobs(openJob);
                    break;
            }

            // The workflow runs locally and shows no confirmation dialog before executing.
            builderWF.SetRequireConfirmation(false); //確認ダイアログを使用しない
            builderWF.SetWorkflowType(Workflow.Types.WorkflowType.Local); //WorkflowTyoe

            #region Bfirst.log通知用デバイス情報
            // The model name for the waiting notification is set only when the command's
            // DeviceInfo carries one.
            if (commandInfo.DeviceInfo != null && commandInfo.DeviceInfo.HasModelName)
            {
                NotifyStateWait.ModelName = commandInfo.DeviceInfo.ModelName;
            }
            #endregion

            #region Bフーストログ送信用
            // Three key/value entries are attached to the workflow log: the event type name, the
            // command ID and the raw command Option.
            var pushScanLogKeys = new List<(string LogKey, string LogValue)>
            {
                (BFirstConstant.PushScan.Type, pushScanEventType.ToString()),
                (BFirstConstant.PushScan.ID, command.ID),
                (BFirstConstant.PushScan.Option, command.Option)
            };

            foreach (var (LogKey, LogValue) in pushScanLogKeys)
            {
                WFLog.Builder logBuilder = WFLog.CreateBuilder();
                logBuilder.SetKey(LogKey);
                logBuilder.SetValue(LogValue);

                builderWF.LogDictionalyList.Add(logBuilder.Build());
            }
            #endregion

            return WorkflowManager.CreateWorkflow(builderWF.BuildPartial());
        }

        private static ExternalAppSetting CreateExternalAppSetting(ExternalAppSetting externalAppSetting)
        {
            ExternalAppSetting.Builder builder = ExternalAppSetting.CreateBuilder(externalAppSetting);

            return builder.Build();
        }

        private static EmailSetting CreateEmailSetting(EmailSetting emailSetting)
        {
            EmailSetting.Builder builder = EmailSetting.CreateBuilder(emailSetting);

            return builder.Build();
        }

        /// <summary>
        /// Takes the device information and push-scan settings from the device context. The caller
        /// has already checked that PushScanSettingInfo is not null.
        /// </summary>
        private static ScanJobParam CreateScanJob(DeviceContext devContext, PushScanCommand command, PushScanCommandInfo commandInfo)
        {
            return CreateScanJob(command, commandInfo, devContext.DeviceInfoCapability, devContext.PushScanSettingInfo);
        }

        /// <summary>
        /// Job用のスキャンジョブを作成する
        /// </summary>
        /// <param name="command">PushScanCommand</param>
        /// <param name="commandInfo">PushScanCommandInfo</param>
        /// <param name="deviceInfo">対象デバイス情報</param>
        /// <param name="settingInfo">プッシュスキャン設定</param>
        /// <returns>Job用のスキャンジョブ</returns>
        private static ScanJobParam CreateScanJob(PushScanCommand command, PushScanCommandInfo commandInfo, DeviceInfoCapability? deviceInfo, PushScanSettingInfo settingInfo)
        {
            // Selects the scan key by the same enum index as CreateWorkflow and logs it. Wait
            // blocks until the log write finishes.
            PushScanSettingInfo.Types.ScanKeySetting scanKeySetting = settingInfo.ScanKeySettingsList[(int)commandInfo.Event];
            LogOutput.GetInstance().WriteAsync(LogOutput.Event.Info, "", 2u, null, LogOutput.ObjectContainer(scanKeySetting)).Wait();
            ScanJobParam.Builder builder = ScanJobParam.CreateBuilder();
            builder.SetDeviceInfo(deviceInfo);
            builder.SetScanParam(CreatePushScanParam(scanKeySetting));
            builder.SetJobCommon(CreateJobCommon(command));

            return builder.Build();
        }

        /// <summary>
        /// PushScan用のScanParamを作成する
        /// </summary>
        /// <param name="setting">PushScan設定</param>
        /// <returns>PushScan用のScanParam</returns>
        private static ScanParam CreatePushScanParam(PushScanSettingInfo.Types.ScanKeySetting setting)
        {
            LogOutput.GetInstance().WriteAsync(LogOutput.Event.Info, "ScanParam to do PushScan", 2u, null, LogOutput.ObjectContainer(setting.ScanParam)).Wait();
            // Copies the key's ScanParam, keeps all its values and only marks it as a push scan.
            ScanParam.Builder builder = ScanParam.CreateBuilder(setting.ScanParam);
            builder.SetIsPushScan(true);

            return builder.Build();
        }

        private static FileActionSetting CreateFileActionSetting(FileActionSetting setting)
        {
            var builder = FileActionSetting.CreateBuilder(setting);
            return builder.Build();
        }

        /// <summary>
        /// Every call makes a new UUID, so the scan and save jobs share the command ID as job ID
        /// but get different UUIDs. No notification is shown for validation before or during
        /// execution.
        /// </summary>
        private static JobCommon CreateJobCommon(PushScanCommand command)
        {
            JobCommon.Builder builder = JobCommon.CreateBuilder();
            builder.SetJobId(command.ID);
            builder.SetExeValidationMode(JobCommon.Types.Interactivity.NeverNotification);
            builder.SetPreExeValidationMode(JobCommon.Types.Interactivity.NeverNotification);
            builder.SetSuccesiveInputJobExecution(true);
            builder.SetUuid(Guid.NewGuid().ToString());

            return builder.Build();
        }

        /// <summary>
        /// プッシュスキャンをするために必要な保存ジョブを作成するメソッド。
        /// </summary>
        /// <param name="command">回数等、一部の情報を持つ</param>
        /// <param name="fileActionSetting">プッシュスキャンに必要なFileActionSerring</param>
        /// <param name="autoCreateDirectory">アウトプットフォルダが存在しない時に、自動でフォルダを作成するかどうか</param>
        /// <returns>SaveFileToLocalJobParam型</returns>
        private static SaveFileToLocalJobParam CreateSaveFileToLocalJobParam(
            PushScanCommand command,
            FileActionSetting? fileActionSetting,
            bool autoCreateDirectory = true)
        {
            SaveFileToLocalJobParam.Builder builder = SaveFileToLocalJobParam.CreateBuilder();
            builder.SetJobCommon(CreateJobCommon(command));
            builder.SetFileActionSetting(fileActionSetting);
            builder.SetAutoCreateDirectory(autoCreateDirectory);

            return builder.Build();
        }

        /// <summary>
        /// Starts from the generic scan error text and uploads an error log when needed. It then
        /// replaces the text according to the code's function. For Scan, SaveFile, SendEmail and
        /// OpenByApp, the matching WARN_INDIVIDUAL code keeps the generic text. Under GeneralError,
        /// four save-to-local output codes map to file-system messages, and any other code, or any
        /// unlisted function, keeps the generic text.
        /// </summary>
        private ErrorInfo HandleError(ElravoCoreErrorCode errorCode)
        {
            ErrorMessageService errorMessageService = new ErrorMessageService(); //エラーメッセージのインスタンス生成
            DataStoreService dataStore = new DataStoreService();
            FileService fileService = new FileService();
            SettingStoreService settingStore = new SettingStoreService(dataStore, fileService);
            DisplayStringService uiStrings = new DisplayStringService();
            ErrorInfo errorInfo = new ErrorInfo(Resources.SCN_SCAN_GENERIC_ERROR_MESSAGE, Resources.SCN_SCAN_GENERIC_ERROR_TITLE);

            DeviceInfoCapability currentDevice = ApplicationService.Instance.CurrentDevice;
            ErrorLogInformation.UploadErrorLogIfNeeded(currentDevice, errorCode);

            switch (errorCode.GetFunctionCode())
            {
                case FunctionCode.Scan:
                    if (errorCode != ElravoCoreErrorCode.SCAN_WARN_INDIVIDUAL)
                    {
                        // This branch uses the deviceContext when there is one, else the current
                        // device. The other branches use the current device.
                        errorInfo = errorMessageService.GetScanErrorInfo(errorCode, deviceContext?.DeviceInfoCapability ?? currentDevice);
                    }
                    break;
                case FunctionCode.SaveFile:
                    if (errorCode != ElravoCoreErrorCode.SAVE_WARN_INDIVIDUAL)
                    {
                        errorInfo = errorMessageService.GetSaveFileToLocalErrorInfo(errorCode, currentDevice);
                    }
                    break;
                case FunctionCode.SendEmail:
                    if (errorCode != ElravoCoreErrorCode.SEND_WARN_INDIVIDUAL)
                    {
                        errorInfo = errorMessageService.GetSendEmailErrorInfo(errorCode, currentDevice);
                    }
                    break;
                case FunctionCode.OpenByApp:
                    if (errorCode != ElravoCoreErrorCode.OPEN_WARN_INDIVIDUAL)
                    {
                        errorInfo = errorMessageService.GetOpenByApplicationErrorInfo(errorCode, currentDevice);
                    }
                    break;
                case FunctionCode.GeneralError:
                    switch (errorCode)
                    {
                        // This is a convert from FileSystemError
                        case ElravoCoreErrorCode.SAVEFORLOCAL_ERROR_OUTPUT_FS_LIMIT:
                            errorInfo = errorMessageService.GetSaveFileToLocalErrorInfo(FileSystemError.PermissionDenied);
                            break;
                        case ElravoCoreErrorCode.SAVEFORLOCAL_ERROR_OUTPUT_FS_UNKNOWN_DRIVE:
                            errorInfo = errorMessageService.GetSaveFileToLocalErrorInfo(FileSystemError.DirectoryNotFound);
                            break;
                        case ElravoCoreErrorCode.SAVEFORLOCAL_ERROR_OUTPUT_DEVICE_NOT_READY:
                        case ElravoCoreErrorCode.SAVEFORLOCAL_ERROR_OUTPUT_UNKNOWN_DEVICE:
                            errorInfo = errorMessageService.GetSaveFileToLocalErrorInfo(FileSystemError.DeviceNotAvailable);
                            break;
                    }
                    break;
            }

            return errorInfo;
        }

        /// <summary>
        /// Pairs the message from HandleError with the given page count and the current output
        /// directory. Because it reads CurrentFileActionParam, fileActionSetting must already be
        /// set.
        /// </summary>
        private PushScanState CreateErrorState(ElravoCoreErrorCode error, int pageCount)
        {
            ErrorInfo errorInfo = HandleError(error);

            return new PushScanState
            {
                ID = command.ID,
                AppName = Resources.APP_APPLICATION_NAME,
                MessageBody = errorInfo.Message,
                MessageTitle = errorInfo.Title,
                ModelName = deviceContext?.DeviceInfoCapability.ModelName,
                PageCount = pageCount,
                OutputDirectoryPath = CurrentFileActionParam.FileSaveSetting.OutputDirectory,
                State = PushScanState.StateType.Error
            };
        }

        protected override string? GetShatikuID() => command.ID;

        /// <summary>
        /// Sends at most one notification per workflow state change. States other than Starting,
        /// Abnormal, Cancelled and Completed send nothing.
        /// </summary>
        protected override void WorkflowStateCallback(WorkflowStateResult state)
        {
            PushScanState notifyState = null;
            switch (state.State)
            {
                case WorkflowState.Starting:
                    // Resets the count before any job progress arrives, so the start message shows
                    // page 1. Later input progress with TotalNum 5 changes it to 5.
                    totalPage = 1;
                    notifyState = new PushScanState
                    {
                        ID = command.ID,
                        MessageBody = Resources.SCN_PUSH_SCAN_NOTIFY_START_MESSAGE,
                        MessageTitle = Resources.SCN_PUSH_SCAN_NOTIFY_START_TITLE,
                        ModelName = deviceContext?.DeviceInfoCapability.ModelName,
                        Event = pushScanEventType,
                        PageCount = totalPage,
                        OutputDirectoryPath = CurrentFileActionParam.FileSaveSetting.OutputDirectory,
                        State = PushScanState.StateType.InProgress
                    };
                    break;
                case WorkflowState.Abnormal:
                case WorkflowState.Cancelled:
                    // Both endings produce an error state from the code stored by the progress
                    // callback and the last known page count.
                    notifyState = CreateErrorState(errorCode, totalPage);
                    break;
                case WorkflowState.Completed:
                    #region ワークフロー正常終了
                    string? message;
                    string? title;

                    PushScanState.EventType type = pushScanEventType;
                    if (htmlRequested)
                    {
                        message = Resources.SCN_PUSH_SCAN_UNSUPPORTED_HTML_TO_RTF_MESSAGE;
                        title = Resources.SCN_PUSH_SCAN_UNSUPPORTED_HTML_TO_RTF_TITLE;
                    }
                    else
                    {
                        // The base class may return null, and the message body then becomes an
                        // empty string.
                        message = GetAdditionalMessage() ?? string.Empty;
                        title = Resources.SCN_PUSH_SCAN_NOTIFY_COMPLETE_TITLE;
                    }

                    notifyState = new PushScanState
                    {
                        ID = command.ID,
                        MessageBody = message,
                        MessageTitle = title,
                        ModelName = deviceContext?.DeviceInfoCapability.ModelName,
                        Event = pushScanEventType,
                        PageCount = totalPage,
                        OutputDirectoryPath = CurrentFileActionParam.FileSaveSetting.OutputDirectory,
                        State = PushScanState.StateType.Completed
                    };
                    #endregion
                    // Only File and Email runs update the macro scan total. They do so only when
                    // an ICcCounterService is registered, using its current count.
                    if (type == PushScanState.EventType.File || type == PushScanState.EventType.Email)
                    {
                        if (RDI.IsRegistered<ICcCounterService>())
                        {
                            var resolver = RDI.Resolve<ICcCounterService>();
                            var newCCCount = resolver.GetCcCount();
                            applicationSettingService.UpdateScanTotalCountForMacro(newCCCount);
                        }
                    }
                    break;
            }

            if (notifyState != null)
            {
                NotifyEvent(notifyState);
            }
        }

        /// <summary>
        /// Tracks the page count and error code, detects the unsupported-HTML marker, and sends the
        /// in-progress notification for the main input job.
        /// </summary>
        protected override void WorkflowProgressCallback(WorkflowProgress progress)
        {
            PushScanState notifyState = null;
            switch (progress.JobState)
            {
                case JobState.Completed:
                    // Only completion of a main-stage output job is checked. When it reports
                    // FileNameUpdated with the marker value under FileActionScanFileInfo, the flag
                    // is set and the method returns without notifying.
                    if (progress.JobKind == JobKind.Output && progress.Stage == WorkflowStage.Main) // 出力ジョブの進捗が完了の場合
                    {
                        JobEvent jobEvent = progress.JobEvent;
                        if (jobEvent.Event == JobEventType.FileNameUpdated
                            && jobEvent.Metadata != null
                            && jobEvent.Metadata.ContainsKey(MetadataKey.FileActionScanFileInfo)
                            && jobEvent.Metadata.GetValue(MetadataKey.FileActionScanFileInfo).Equals(PushScanSaveFileExecutor.JobEventValue_UnsupportedHTMLPassed)
                        )
                        {
                            htmlRequested = true;
                            return;
                        }
                    }
                    break;
                case JobState.NotStarted:
                case JobState.Started:
                    // For a main-stage input job, an in-progress state is built. Its page count is
                    // TotalNum when progress data is present, and otherwise the last known
                    // totalPage.
                    if (progress.JobKind == JobKind.Input && progress.Stage == WorkflowStage.Main) // 入力ジョブの進捗取得の場合
                    {
                        notifyState = new PushScanState
                        {
                            ID = command.ID,
                            MessageBody = null,
                            MessageTitle = Resources.SCN_PUSH_SCAN_NOTIFY_INPROGRESS_TITLE,
                            ModelName = deviceContext?.DeviceInfoCapability.ModelName,
                            Event = pushScanEventType,
                            OutputDirectoryPath = CurrentFileActionParam.FileSaveSetting.OutputDirectory,
                            State = PushScanState.StateType.InProgress
                        };

                        if (progress.JobProgress != null)
                        {
                            totalPage = progress.JobProgress.TotalNum;
                            notifyState.PageCount = totalPage;
                        }
                        else
                        {
                            notifyState.PageCount = totalPage;
                        }
                    }
                    else if (progress.JobKind == JobKind.Output && progress.Stage == WorkflowStage.Main)
                    {
                        // Output job progress only updates the page count and builds no
                        // notification.
                        if (progress.JobProgress != null)
                        {
                            totalPage = progress.JobProgress.TotalNum;
                        }
                    }

                    // Only NotStarted sends the state. A Started event updates totalPage but its
                    // state is dropped.
                    if (notifyState != null && progress.JobState != JobState.Started)
                    {
                        NotifyEvent(notifyState);
                    }
                    break;
                case JobState.Failed:
                case JobState.Cancelled:
                    // A later job failure overwrites an earlier one, so the workflow's error
                    // message reflects the last failing job.
                    errorCode = progress.JobResult.ElravoErrorInfo.ElravoCoreErrorCode; // エラー情報を保存しておく
                    break;
            }
        }
    }
}
