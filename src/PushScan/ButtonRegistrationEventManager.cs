/*
 * Turns a device button press into a scan workflow and reports its progress as push-scan
 * notifications. CreateWorkflow finds the device record that matches the request's serial number
 * and connection type, picks the workflow stored for that button or a default one, validates it
 * and appends the request fields as log entries. The fields it sets (workflow, model name, device
 * capability, event type) are read later by the state and progress callbacks, so CreateWorkflow
 * has to run before them. Job errors from the progress callback become ErrorInfo entries in a
 * shared list, and the last entry supplies the text when the workflow ends in error or cancel.
 */
using System;
using Elravo.Common.DI;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Google.ProtocolBuffers;
using Elravo.Common.Descriptor.Application;
using Elravo.Common.Descriptor.Element;
using Elravo.Common.Descriptor.Workflow;
using Elravo.Common.Descriptor.BaseFunc;
using Elravo.Common.Descriptor.Device;
using Elravo.Common.Error;
using Elravo.Common.Log;
using Elravo.Functions;
using Elravo.Functions.WF;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ValueObjects.WorkflowHandling;
using Elravo.UI.Core.ViewModels.WorkflowHandling;
using Elravo.UI.Shared.Wpf;
using Elravo.UI.Wpf.Properties;
using Elravo.Libraries.Common.Util;
using MvvmCross.Platform;

namespace Elravo.UI.Wpf.PushScan
{
  public class ButtonRegistrationEventManager : WorkflowEventBase
  {
    /// <summary>
    /// Request carrying the ID and the button parameters; read by nearly every method here.
    /// </summary>
    private RequestCommand<ButtonWorkflowParam> data;
    /// <summary>
    /// Errors appended in order by HandleError; the state callback shows only the last entry.
    /// </summary>
    private readonly List<ErrorInfo> jobErrorInfoList = new List<ErrorInfo>();
    private ApplicationSettingService applicationSettingService;
    private DeviceInfoCapability deviceInfoCapability;
    private Workflow workflow;
    private string modelName;
    /// <summary>
    /// Starts as WorkflowOther and is reset by SetPushScanEventType during CreateWorkflow; every
    /// notification carries it.
    /// </summary>
    private PushScanState.EventType pushScanEventType = PushScanState.EventType.WorkflowOther;
    /// <summary>
    /// Set only when HandleError sees a user cancel from the acceptor; it selects the short form of
    /// the error notification.
    /// </summary>
    private bool scanCancelByUser;
    /// <summary>
    /// Folder of the last captured image outside the temp workflow cache; null until such a result
    /// arrives, then passed to error and completion notifications.
    /// </summary>
    private string path;

    public ButtonRegistrationEventManager(RequestCommand<ButtonWorkflowParam> data)
    {
      // Resolved from the MvvmCross container at construction, so the service must be registered
      // before this manager is created.
      ISettingStoreToXMLService settingYes = Mvx.Resolve<ISettingStoreToXMLService>();
      applicationSettingService = new ApplicationSettingService(settingYes);
      this.data = data;
    }

    protected override Workflow CreateWorkflow()
    {
      var viaNetwork = data.Param.ViaNetwork;
      // The connection type comes from the request flag, so a device known over both USB and
      // network matches only the path the button press came through.
      var connectionType = viaNetwork ? ConnectionType.Connection_OVER_NETWORK : ConnectionType.Connection_OVER_USB;

      // filter by serial number and connection type
      var deviceContext = ApplicationService.Instance.DeviceManager.DeviceHistoryList
                                   .Where(d => string.Equals(this.data.Param.SerialNumber, d.DeviceInfoCapability.SerialNumber, StringComparison.InvariantCultureIgnoreCase))
                                   .Where(d => d.DeviceInfoCapability.ConnectionInfo.Interface == connectionType)
                                   .FirstOrDefault();

      // Both stay null when no history entry matched; the last else branch then fills them from a
      // live device search.
      deviceInfoCapability = deviceContext?.DeviceInfoCapability;
      modelName = deviceContext?.DeviceInfoCapability.ModelName;

      // get workflow
      if (deviceContext?.ButtonRegistrationSettingInfo?.IsSetButtonRegistration == true)
      {
        // 機器のボタン登録設定がある場合はそのワークフローで実行
        var hasButtonRegistrationSettingInfo = deviceContext.ButtonRegistrationSettingInfo.ButtonRegistrationSettingsList
                                              .FirstOrDefault(b => b.ButtonNumber == this.data.Param.ButtonNumber);
        // Settings exist but none for this button number, so the default workflow is used, the
        // same as for a device with no button settings.
        if (hasButtonRegistrationSettingInfo != null)
        {
          workflow = hasButtonRegistrationSettingInfo.ButtonRegistrationParam;
        }
        else
        {
          // ボタン登録設定情報にはあるが該当ボタン番号がない場合。デフォルトワークフローを作成して実行させる。
          workflow = CreateDefaultWorkflowForButtonRegistration(this.data.Param.ButtonNumber, deviceContext.ScanCapability, deviceContext.DeviceInfoCapability);
        }
      }
      else if (deviceContext != null)
      {
        // Device is known but has no button registration enabled.
        workflow = CreateDefaultWorkflowForButtonRegistration(data.Param.ButtonNumber, deviceContext.ScanCapability, deviceContext.DeviceInfoCapability);
      }
      else
      {
        // If no device information is held, dynamically determine the device to execute the workflow.
        deviceInfoCapability = GetDeviceInfoCapabilityFromSerialNumber();
        modelName = deviceInfoCapability.ModelName;
        // No stored record exists here, so the scan capability is built from the device found by
        // the search.
        ScanCapability scanCapability = ScanUtils.CreateScanCapability(deviceInfoCapability);
        workflow = CreateDefaultWorkflowForButtonRegistration(data.Param.ButtonNumber, scanCapability, deviceInfoCapability);
      }

      // Decided from the workflow as selected, before validation replaces it.
      this.SetPushScanEventType();
      // Error and wait notifications get the model and workflow name now, before the workflow
      // runs, so messages raised during execution can show them.
      GenericError.ModelName = modelName;
      GenericError.MessageTitle = Resources.WFL_PUSHWORKFLOW_NOTIFY_ERROR_TITLE + " (" + workflow?.Description?.Name + ")";
      NotifyStateWait.ModelName = modelName;
      NotifyStateWait.MessageBody = workflow?.Description?.Name;

      // validation
      workflow = WorkflowManager.CreateValidatedWorkflow(workflow, true);

      // The log entries are added through a builder because a built protobuf message cannot be
      // changed; the workflow field keeps the validated version without them.
      var workflowBuilder = workflow.ToBuilder();

      // Each request field becomes one key/value log entry; the number and the flag are stored as
      // text, e.g. ViaNetwork true gives "True".
      var logRecords = new List<(string Key, string Value)>
      {
        (BFirstConstant.ButtonRegistration.ButtonNumber, data.Param.ButtonNumber.ToString()),
        (BFirstConstant.ButtonRegistration.Device, data.Param.Device),
        (BFirstConstant.ButtonRegistration.SerialNumber, data.Param.SerialNumber),
        (BFirstConstant.ButtonRegistration.ViaNetwork, data.Param.ViaNetwork.ToString()),
      };

      foreach (var (key, value) in logRecords)
      {
        var wfLogBuilder = WFLog.CreateBuilder();
        wfLogBuilder.SetKey(key);
        wfLogBuilder.SetValue(value);
        workflowBuilder.LogDictionalyList.Add(wfLogBuilder.Build());
      }

      // Only the returned workflow holds the log entries; the workflow field does not.
      return workflowBuilder.Build();
    }

    private void SetPushScanEventType()
    {
      // Counts as a file event only with exactly one output job whose action is Transfer; two
      // output jobs, or a null workflow, give WorkflowOther.
      if (workflow != null && workflow.OutputJobsCount == 1 && workflow.OutputJobsList[0].GetWorkflowActionType() == WorkflowActionType.Transfer)
      {
        this.pushScanEventType = PushScanState.EventType.WorkflowFile;
      }
      else
      {
        this.pushScanEventType = PushScanState.EventType.WorkflowOther;
      }
    }

    private DeviceInfoCapability GetDeviceInfoCapabilityFromSerialNumber()
    {
      var (vid, pid, ipAddress) = Mvx.Resolve<IIntegrationInstalledCheckService>()
        .GetConnectionInformation(data.Param.SerialNumber, data.Param.ViaNetwork);
      // A network press needs an IP address and a USB press needs both vid and pid; when the
      // needed part is missing, the error is logged, the method waits for the log write, and it
      // returns null.
      if (string.IsNullOrEmpty(ipAddress) && data.Param.ViaNetwork)
      {
        LogOutput.GetInstance().WriteAsync(LogOutput.Event.UNEXPECTED_ERR, "Unexpected error: Cannot get ip", 8u).Wait();
        return null;
      }

      if ((string.IsNullOrEmpty(vid) || string.IsNullOrEmpty(pid)) && !data.Param.ViaNetwork)
      {
        LogOutput.GetInstance().WriteAsync(LogOutput.Event.UNEXPECTED_ERR, "Unexpected error: Cannot get vid/pid", 8u).Wait();
        return null;
      }

      // -1 marks an id that was not returned, e.g. for a network search without vid/pid.
      int vidInt = -1;
      int pidInt = -1;

      if (!string.IsNullOrEmpty(vid) && !string.IsNullOrEmpty(pid))
      {
        // Parsed as hex digits with no "0x" prefix, e.g. "04A9" gives 1193.
        vidInt = int.Parse(vid, System.Globalization.NumberStyles.AllowHexSpecifier);
        pidInt = int.Parse(pid, System.Globalization.NumberStyles.AllowHexSpecifier);
      }

      return ScanUtils.GetDeviceInfoByDeviceSearch(vidInt, pidInt, ipAddress, data.Param.ViaNetwork);
    }

    /// <summary>
    /// Asks the registered parameter service for the default workflow of the given button number.
    /// </summary>
    private static Workflow CreateDefaultWorkflowForButtonRegistration(int buttonNumber,
      ScanCapability scanCapability, DeviceInfoCapability deviceInfoCapability)
    {
      var resolve = Mvx.Resolve<IButtonRegistrationSettingParameterService>();
      // The stored record may not know the scan capability yet: then it is asked of the device.
      return resolve.GetDefaultButtonRegistrationParam(buttonNumber, scanCapability ?? ScanUtils.CreateScanCapability(deviceInfoCapability), deviceInfoCapability);
    }

    /// <summary>
    /// Returns the request ID as this event's identifier for the base class.
    /// </summary>
    protected override string GetShatikuID()
    {
      return data.ID;
    }

    /// <summary>
    /// Maps workflow state changes to push-scan notifications; states not listed send nothing.
    /// </summary>
    protected override void WorkflowStateCallback(WorkflowStateResult state)
    {
      PushScanState workflowState = null;
      switch (state.State)
      {
        case WorkflowState.Starting:
          workflowState = new PushScanState
          {
            ID = data.ID,
            AppName = Resources.APP_APPLICATION_NAME,
            MessageBody = workflow?.Description?.Name,
            MessageTitle = Resources.WFL_PUSHWORKFLOW_NOTIFY_START_WORKFLOW_TITLE,
            ModelName = modelName,
            Event = this.pushScanEventType,
            State = PushScanState.StateType.InProgress,
          };
          break;

        case WorkflowState.Error:
        case WorkflowState.Cancel:
          // When no job error was collected, a generic unexpected-error entry is requested so that
          // a last entry can be read below.
          if (this.jobErrorInfoList.Count == 0)
          {
            this.HandleError(ElravoCoreErrorCode.UNEXPECTED_ERROR);
          }

          var lastErrorInfo = this.jobErrorInfoList[this.jobErrorInfoList.Count - 1];
          // A user cancel shows the entry's own title and message; other errors put title and
          // message together in the body, under the error title followed by the workflow name.
          if (this.scanCancelByUser)
          {
            workflowState = new PushScanState
            {
              ID = data.ID,
              AppName = Resources.APP_APPLICATION_NAME,
              MessageBody = lastErrorInfo.Message,
              MessageTitle = lastErrorInfo.Title,
              ModelName = modelName,
              Event = this.pushScanEventType,
              OutputDirectoryPath = path,
              State = PushScanState.StateType.Error,
            };
          }
          else
          {
            workflowState = new PushScanState
            {
              ID = data.ID,
              AppName = Resources.APP_APPLICATION_NAME,
              MessageBody = $"{lastErrorInfo.Title}: {lastErrorInfo.Message}",
              MessageTitle = Resources.WFL_PUSHWORKFLOW_NOTIFY_ERROR_TITLE + " (" + workflow?.Description?.Name + ")",
              ModelName = modelName,
              Event = this.pushScanEventType,
              OutputDirectoryPath = path,
              State = PushScanState.StateType.Error,
            };
          }
          break;

        case WorkflowState.DataTransferCompleted:
          // The body starts with the workflow name, and any additional message follows after a
          // blank line.
          var sbMessageBody = new StringBuilder(this.workflow.Description.Name);
          var additionalMessage = GetAdditionalMessage();
          if (additionalMessage != null)
          {
            sbMessageBody.Append("\r\n\r\n" + additionalMessage);
          }

          var messageTitle = Resources.WFL_PUSHWORKFLOW_NOTIFY_COMPLETE_WORKFLOW_TITLE;

          workflowState = new PushScanState
          {
            ID = data.ID,
            AppName = Resources.APP_APPLICATION_NAME,
            MessageBody = sbMessageBody.ToString(),
            MessageTitle = messageTitle,
            ModelName = modelName,
            Event = this.pushScanEventType,
            OutputDirectoryPath = path,
            State = PushScanState.StateType.Completed,
          };

          // The scan total is updated only when a counter service is registered; the count is read
          // at completion.
          if (RDI.IsRegistered<ICcCounterService>())
          {
            long count = RDI.Resolve<ICcCounterService>().GetCcCount();
            this.applicationSettingService.UpdateScanTotalCountForMacro(count);
          }

          break;
      }

      if (workflowState != null)
      {
        this.NotifyEvent(workflowState);
      }
    }

    /// <summary>
    /// Turns job progress into start notifications, output-folder tracking and error collection.
    /// </summary>
    protected override void WorkflowProgressCallback(WorkflowProgress progress)
    {
      PushScanState workflowState = null;

      switch (progress.JobState)
      {
        case JobState.Waiting:
        case JobState.Complete:
          // Only a capture job at the device stage produces the in-progress notice; both its
          // waiting and complete states do, so it can be sent more than once.
          if (progress.JobKind == Functions.WF.Job.JobKind.Capture && progress.Stage == WorkflowStage.Device)
          {
            workflowState = new PushScanState
            {
              ID = data.ID,
              AppName = Resources.APP_APPLICATION_NAME,
              MessageBody = workflow?.Description?.Name,

              MessageTitle = Resources.WFL_PUSHWORKFLOW_NOTIFY_START_WORKFLOW_MESSAGE,
              ModelName = modelName,
              Event = this.pushScanEventType,
              OutputDirectoryPath = "",
              State = PushScanState.StateType.InProgress,
            };
          }

          if (workflowState != null)
          {
            this.NotifyEvent(workflowState);
          }

          // The first image path decides the output folder; paths under the temp "workflowcache"
          // folder are ignored, so C:\Scans\a.jpg sets C:\Scans while a cache path keeps the
          // previous value.
          if (progress.JobResult?.ImagePathArray?[0] != null)
          {
            var workflowcachepath = Path.Combine(Path.GetTempPath(), "workflowcache");
            if (progress.JobResult.ImagePathArray[0].IndexOf(workflowcachepath, StringComparison.Ordinal) == -1)
            {
              path = Path.GetDirectoryName(progress.JobResult.ImagePathArray[0]);
            }
          }
          break;

        case JobState.Error:
        case JobState.Cancel:
          // A result without error info is recorded as an unexpected error, so every failed job
          // adds a code to handle.
          var errorcode = progress.JobResult?.ElravoErrorInfo?.ElravoCoreErrorCode ?? ElravoCoreErrorCode.UNEXPECTED_ERROR;
          this.HandleError(errorcode);
          break;
      }
    }

    /// <summary>
    /// Converts an error code to an ErrorInfo and appends it; known folder and application errors
    /// get fixed texts, others are looked up with the device capability, and nothing is added when
    /// that lookup returns null.
    /// </summary>
    private void HandleError(ElravoCoreErrorCode errorCode)
    {
      var service = Mvx.Resolve<IDisplayStringService>();

      // A user cancel from the acceptor also sets scanCancelByUser, which changes how the final
      // error notification is worded.
      if (errorCode.GetFunctionCode() == ElravoFunctionCode.ACCEPTOR_WF && errorCode == ElravoCoreErrorCode.ACCEPT_JOB_CANCEL_BY_USER)
      {
        this.jobErrorInfoList.Add(new ErrorInfo(this.workflow?.Description?.Name, Resources.WFL_PUSHWORKFLOW_NOTIFY_CANCEL_WORKFLOW_TITLE));
        this.scanCancelByUser = true;
      }
      else if (errorCode == ElravoCoreErrorCode.UAI_FOLDER_ACCESSIBILITY_ERROR_DIR_USED)
      {
        this.jobErrorInfoList.Add(new ErrorInfo(Resources.WFL_PUSHWORKFLOW_FOLDER_NOT_FOUND_ERROR_MESSAGE, service.GetString("APP_DIRECTORY_NOT_FOUND_ERROR_TITLE")));
      }
      else if (errorCode == ElravoCoreErrorCode.UAI_DF_ACCESSIBILITY_ERROR_WRITE)
      {
        this.jobErrorInfoList.Add(new ErrorInfo(Resources.WFL_PUSHWORKFLOW_FOLDER_ACCESS_ERROR_MESSAGE, service.GetString("APP_ACCESS_UNAUTHORIZED_WRITE_ERROR_TITLE")));
      }
      else if (errorCode == ElravoCoreErrorCode.UCA_PROFILEANALYZER_ERROR_APP_NOT_FOUND)
      {
        this.jobErrorInfoList.Add(new ErrorInfo(Resources.WFL_PUSHWORKFLOW_APP_NOT_FOUND_ERROR_MESSAGE, service.GetString("APP_APPLICATION_NOT_EXISTS_ERROR_TITLE")));
      }
      else
      {
        var errorInfo = WorkflowExecutor.GetErrorInfo(errorCode, this.deviceInfoCapability);
        if (errorInfo != null)
        {
          this.jobErrorInfoList.Add(errorInfo);
        }
      }
    }
  }
}
