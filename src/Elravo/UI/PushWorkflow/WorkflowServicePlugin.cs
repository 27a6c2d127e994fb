/*
 * Serves workflow commands sent by an external application through the ServicePlugin entry point.
 * ProcessCommandResponse decodes each request with the request's code page, deserializes the JSON
 * payload for the command kind, and answers with a CommandResponse whose Status and JSON content
 * describe the outcome. Execute commands do not run workflows in-process; they start the
 * executable returned by GetApplicationLaunchCommand with -workflow or -buttonWorkflow arguments.
 * List and detail commands query WorkflowUtil over the injected workflow directory, while
 * DebugWorkflowInfo only logs which workflows would match. In no-UI mode, a one-minute timer and
 * the lock-guarded _stillCalled flag shut the application down once requests stop arriving; each
 * request resets that timer, and Dispose stops it.
 */
using Elravo.Common.DI;
using Elravo.Common.Descriptor.Device;
using Elravo.Common.Descriptor.Element;
using Elravo.Common.Descriptor.Workflow;
using Elravo.Common.Log;
using Elravo.UI.Core.Services;
using Elravo.UI.Wpf.PushScan;
using AppControl;
using MvvmCross.Platform;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using static WorkflowCommand.Common.Definition;
using WorkflowCommand.Message;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace Elravo.UI.PushWorkflow
{
    // [Refs:1C7C1B79-6C7B-4A50-9DED-0787E9F7B152]外部アプリケーションから呼び出されるプラグインモジュールです。
    //   IService インターフェースのメソッドは、DLL を提供するアプリケーションとは別のスレッドで動作します。
    public class WorkflowServicePlugin : ServicePlugin, IDisposable
    {
        public WorkflowServicePlugin(Elravo.UI.Core.Services.IDirectory workflowDirectory)
        {
            _workflowDirectory = workflowDirectory;

            // These services come from the MvvmCross container rather than the constructor
            // arguments, so they must be registered before the plugin is constructed; every later
            // request reuses these instances.
            _fileVisitService = Mvx.Resolve<IFileVisitService>();

            _settingStoreToXMLService = Mvx.Resolve<ISettingStoreToXMLService>();
            _settingStoreService = Mvx.Resolve<ISettingStoreService>();

            // The first tick comes STARTUP_WAITTIME after construction and then every
            // PERIOD_WAITTIME. Because _stillCalled starts false, the application is offered for
            // shutdown at that first tick unless a request arrives first.
            if (IsAppLaunchedWithNoDisplayOption())
            {
                // Application Terminate Timerを起動する
                _timer = new Timer(ApplicationTerminateTimerCallback, null, STARTUP_WAITTIME, PERIOD_WAITTIME);
            }
        }

        /// <summary>
        /// Detects no-UI mode by whether a named mutex with the application's no-UI name already
        /// exists; the mutex is only opened, not acquired. Any exception from the probe, such as
        /// access being denied, is treated as normal UI mode.
        /// </summary>
        private bool IsAppLaunchedWithNoDisplayOption()
        {
            try
            {
                // UIなし起動モードで起動していたらtrue
                Mutex mutex;
                if (Mutex.TryOpenExisting(Elravo.UI.Wpf.App.GetNoUIApplicationMutexName(), out mutex))
                {
                    return true;
                }
            }
            catch (Exception) { }
            return false;
        }

        //指定されたビューが有効かのチェック。
        private bool IsValidWorkflow(string workflowFilePath)
        {
            return true;
        }

        //プラグイン内でのコマンド処理
        //リクエストデータを受け取り、リクエストデータによる処理結果に合ったレスポンスを作成して返却する。
        public override CommandResponse ProcessCommandResponse(CommandRequest request)
        {
            // Resetting first counts this request as activity before any work is done, so even a
            // request that fails deserialization postpones the no-UI shutdown.
            ResetApplicationTerminateTimer();

            // Category and CommandKind are echoed back unchanged. Every switch branch and the
            // catch block overwrite Status and Content, so the initial not-found status is not
            // what a caller receives for a handled or failing request.
            CommandResponse response = new CommandResponse
            {
                Category = request.Category,
                CommandKind = request.CommandKind,
                Status = (byte)ResponseStatus.RequestedCommandsIsNotfound,       //not found requeste
                Content = null
            };

            try
            {
                // The command kind is cast to the CommandKind enum; a value with no matching case
                // falls to default and is answered with RequestParameterFormatError.
                switch ((CommandKind)request.CommandKind)
                {
                    //リクエスト
                    case CommandKind.ExecuteWorkflow:         //ジョブ/ワークフロー実行
                        // Deserialization runs before anything is logged, so malformed JSON throws
                        // straight into the catch block and the request body is not logged. The
                        // same CharSet code page is used later to encode the reply.
                        ExecuteWorkflowRequest executeData = CommonCommand.DeserializeFromJson<ExecuteWorkflowRequest>(CommonCommand.ConvertByteArrayToString(request.Content, (CodePage)request.CharSet));
                        logger.OutputLog("ExecuteWorkflow command is requested.");
                        if (request.Content != null)
                        {
                            logger.OutputLog("Request Data : ");
                            logger.OutputLog(CommonCommand.ConvertByteArrayToString(request.Content, (CodePage)request.CharSet));
                        }

                        // The workflow ID is resolved to a file path in the workflow directory; a
                        // null or empty result means no file matched, and the request ends with
                        // NgWorkflow.
                        string filePath = WorkflowUtil.FindWorkflowFilePath(_fileVisitService, _workflowDirectory, executeData.ID);
                        if (!string.IsNullOrEmpty(filePath))
                        {
                            if (IsValidWorkflow(filePath))
                            {
                                // The workflow runs in a separate process started with the file
                                // path in quotes. Process.Start returns without waiting, so
                                // Complete only means the process was started, not that the
                                // workflow finished. When GetApplicationLaunchCommand returns an
                                // empty string, Process.Start throws, and the catch block reports
                                // the exception message.
                                Process.Start(GetApplicationLaunchCommand(), "-workflow \"" + filePath + "\"");

                                ExecuteWorkflowResponse executeResponseData = new ExecuteWorkflowResponse();
                                response.Status = (byte)ResponseStatus.Complete;
                                response.Content = CommonCommand.ConvertStringToByteArray(CommonCommand.SerializeToJson(executeResponseData), (CodePage)request.CharSet);
                            }
                            else
                            {
                                ErrorMessage errorMessage = new ErrorMessage { Message = "Specified workflow could not be executed." };
                                response.Status = (byte)ResponseStatus.WrongParameter;
                                response.Content = CommonCommand.ConvertStringToByteArray(CommonCommand.SerializeToJson(errorMessage), (CodePage)request.CharSet);
                            }
                        }
                        else
                        {
                            ErrorMessage errorMessage = new ErrorMessage { Message = "Specified workflow is not found." };
                            response.Status = (byte)ResponseStatus.NgWorkflow;
                            response.Content = CommonCommand.ConvertStringToByteArray(CommonCommand.SerializeToJson(errorMessage), (CodePage)request.CharSet);
                        }

                        break;

                    case CommandKind.ExecuteButtonWorkflow:
                    case CommandKind.ExecuteButtonWorkflowWithDevice:
                        // Both button kinds share one request shape; they differ only in the
                        // preSet flag placed on the command line.
                        ExecuteButtonWorkflowRequest executeButtonData = CommonCommand.DeserializeFromJson<ExecuteButtonWorkflowRequest>(CommonCommand.ConvertByteArrayToString(request.Content, (CodePage)request.CharSet));
                        logger.OutputLog("ExecuteButtonWorkflow command is requested.");
                        if (request.Content != null)
                        {
                            logger.OutputLog("Request Data : ");
                            logger.OutputLog(CommonCommand.ConvertByteArrayToString(request.Content, (CodePage)request.CharSet));
                        }
                        // preSet appears as the literal True or False, because string.Format uses
                        // bool.ToString. For example, button 2, model "Scan Unit" and serial
                        // ABC123 sent with the device kind yield -buttonWorkflow 2 "Scan Unit"
                        // ABC123 True.
                        bool preSet = request.CommandKind == (int)CommandKind.ExecuteButtonWorkflowWithDevice;
                        string exeString = string.Format("-buttonWorkflow {0} {1} {2} {3}", 
                            executeButtonData.ButtonNumber, QuoteArgument(executeButtonData.ModelName), QuoteArgument(executeButtonData.SerialNumber), preSet);
                        Process.Start(GetApplicationLaunchCommand(), exeString);

                        ExecuteButtonWorkflowResponse executeButtonResponseData = new ExecuteButtonWorkflowResponse();
                        response.Status = (byte)ResponseStatus.Complete;
                        response.Content = CommonCommand.ConvertStringToByteArray(CommonCommand.SerializeToJson(executeButtonResponseData), (CodePage)request.CharSet);
                        break;

                    case CommandKind.ListWorkflows:       //ワークフロー一覧要求
                        ListWorkflowsRequest listWorkflowsData = CommonCommand.DeserializeFromJson<ListWorkflowsRequest>(CommonCommand.ConvertByteArrayToString(request.Content, (CodePage)request.CharSet));
                        logger.OutputLog("ListWorkflows command is requested.");

                        if (request.Content != null)
                        {
                            logger.OutputLog("Request Data : ");
                            logger.OutputLog(CommonCommand.ConvertByteArrayToString(request.Content, (CodePage)request.CharSet));
                        }

                        // DebugWorkflowInfo only writes log lines; the list actually returned
                        // comes from FindWorkflows below. The same true is passed to both calls,
                        // and in DebugWorkflowInfo it selects the Cloud interface.
                        DebugWorkflowInfo(_fileVisitService, _workflowDirectory, listWorkflowsData.ModelName, listWorkflowsData.SerialNumber, true);

                        List<Workflow> result = WorkflowUtil.FindWorkflows(_fileVisitService, _workflowDirectory,
                            _settingStoreToXMLService, _settingStoreService, listWorkflowsData.ModelName, listWorkflowsData.SerialNumber, true);

                        bool nextPage = false;
                        // GetMatchedItems fills nextPage through ref, and the value is copied into
                        // the reply's NextPage. Only a null list counts as no match, so an empty
                        // non-null list still returns Complete with no workflows.
                        List<WorkflowInfo> items = WorkflowUtil.GetMatchedItems(result, listWorkflowsData.StartIndex, listWorkflowsData.Count, listWorkflowsData.SortOrder, ref nextPage, request.CharSet);

                        if (items != null)
                        {
                            ListWorkflowsResponse listWorkflowsResponseData = new ListWorkflowsResponse(); 
                            listWorkflowsResponseData.Workflows = items;
                            listWorkflowsResponseData.NextPage = nextPage;
                            response.Status = (byte)ResponseStatus.Complete;
                            response.Content = CommonCommand.ConvertStringToByteArray(CommonCommand.SerializeToJson(listWorkflowsResponseData), (CodePage)request.CharSet);
                        }
                        else
                        {
                            ErrorMessage errorMessage = new ErrorMessage {Message = "Workflows matched with specified parameter are not found." };
                            response.Status = (byte)ResponseStatus.NgWorkflow;
                            response.Content = CommonCommand.ConvertStringToByteArray(CommonCommand.SerializeToJson(errorMessage), (CodePage)request.CharSet);
                        }

                        break;
                    // Follows the same flow as ListWorkflows, except that false is passed to
                    // DebugWorkflowInfo and FindWorkflows; DebugWorkflowInfo treats false as the
                    // USB interface.
                    case CommandKind.ListWorkflowsU:         //ワークフロー一覧要求(for USB)
                        ListWorkflowsRequest listWorkflowsUData = CommonCommand.DeserializeFromJson<ListWorkflowsRequest>(CommonCommand.ConvertByteArrayToString(request.Content, (CodePage)request.CharSet));
                        logger.OutputLog("ListWorkflows command is requested.");

                        if (request.Content != null)
                        {
                            logger.OutputLog("Request Data : ");
                            logger.OutputLog(CommonCommand.ConvertByteArrayToString(request.Content, (CodePage)request.CharSet));
                        }

                        DebugWorkflowInfo(_fileVisitService, _workflowDirectory, listWorkflowsUData.ModelName, listWorkflowsUData.SerialNumber, false);

                        List<Workflow> resultU = WorkflowUtil.FindWorkflows(_fileVisitService, _workflowDirectory, 
                            _settingStoreToXMLService, _settingStoreService, listWorkflowsUData.ModelName, listWorkflowsUData.SerialNumber, false);

                        bool nextPageU = false;
                        List<WorkflowInfo> itemsU = WorkflowUtil.GetMatchedItems(resultU, listWorkflowsUData.StartIndex, listWorkflowsUData.Count, listWorkflowsUData.SortOrder, ref nextPageU, request.CharSet);

                        if (itemsU != null)
                        {
                            ListWorkflowsResponse listWorkflowsResponseData = new ListWorkflowsResponse();
                            listWorkflowsResponseData.Workflows = itemsU;
                            listWorkflowsResponseData.NextPage = nextPageU;
                            response.Status = (byte)ResponseStatus.Complete;
                            response.Content = CommonCommand.ConvertStringToByteArray(CommonCommand.SerializeToJson(listWorkflowsResponseData), (CodePage)request.CharSet);
                        }
                        else
                        {
                            ErrorMessage errorMessage = new ErrorMessage { Message = "Workflows matched with specified parameter are not found." };
                            response.Status = (byte)ResponseStatus.NgWorkflow;
                            response.Content = CommonCommand.ConvertStringToByteArray(CommonCommand.SerializeToJson(errorMessage), (CodePage)request.CharSet);
                        }

                        break;

                    case CommandKind.GetWorkflowDetail:       //ワークフロー詳細情報取得
                        GetWorkflowDetailRequest workflowData = CommonCommand.DeserializeFromJson<GetWorkflowDetailRequest>(CommonCommand.ConvertByteArrayToString(request.Content, (CodePage)request.CharSet));
                        logger.OutputLog("GetWorkflowDetail command is requested.");

                        if (request.Content != null)
                        {
                            logger.OutputLog("Request Data : ");
                            logger.OutputLog(CommonCommand.ConvertByteArrayToString(request.Content, (CodePage)request.CharSet));
                        }

                        // Looks up the workflow object by ID rather than a file path. A null
                        // result, for example after the workflow was deleted, is reported as
                        // NgWorkflow.
                        Workflow workflow = WorkflowUtil.FindWorkflow(_fileVisitService, _workflowDirectory, workflowData.ID);
                        if (workflow != null)
                        {
                            GetWorkflowDetailResponse showViewResponse = WorkflowUtil.CreateWorkflowDetail(workflow, request.CharSet);
                            response.Status = (byte)ResponseStatus.Complete;
                            response.Content = CommonCommand.ConvertStringToByteArray(CommonCommand.SerializeToJson(showViewResponse), (CodePage)request.CharSet);

                        }
                        else
                        {
                            ErrorMessage errorMessage = new ErrorMessage { Message = "Specified workflow is not found. It might be removed already." };
                            response.Status = (byte)ResponseStatus.NgWorkflow;
                            response.Content = CommonCommand.ConvertStringToByteArray(CommonCommand.SerializeToJson(errorMessage), (CodePage)request.CharSet);
                        }

                        break;

                    default:
                        // [Ref:3A5A8FAA-EAB9-4A15-9FF9-C31CFC4975D9]本来であれば解釈できないコマンドも ResponseStatus.RequestedCommandsIsNotfound の間違いだが必ず返ってくる
                        //  既存コードを温存
                        ErrorMessage notFoundErrorMessage = new ErrorMessage { Message = "Passed data could not be interpreted. Please confirm protocol spec." };
                        response.Status = (byte)ResponseStatus.RequestParameterFormatError;  //解釈できないリクエストデータ
                        response.Content = CommonCommand.ConvertStringToByteArray(CommonCommand.SerializeToJson(notFoundErrorMessage), (CodePage)request.CharSet);

                        break;
                }
            }
            catch (Exception ex)
            {
                // Any exception from deserialization, lookup, process start or serialization ends
                // here. Its message becomes the error body, and the status is
                // RequestParameterFormatError whatever the cause, so a missing launch executable
                // and bad JSON look alike to the caller.
                ErrorMessage errorMessage = new ErrorMessage { Message = ex.Message };
                response.Status = (byte)ResponseStatus.RequestParameterFormatError;   //解釈できないリクエストデータ
                response.Content = CommonCommand.ConvertStringToByteArray(CommonCommand.SerializeToJson(errorMessage), (CodePage)request.CharSet);
            }

            return response;
        }

        // 空白や引用符を含む値を単一のコマンドライン引数として渡す
        private static string QuoteArgument(string value)
        {
            // Values that are null, empty, or free of whitespace and double quotes pass through
            // unchanged, so a plain serial such as ABC123 stays unquoted.
            if (string.IsNullOrEmpty(value) || !value.Any(c => char.IsWhiteSpace(c) || c == '"'))
            {
                return value;
            }
            // The two replacements follow the Windows command-line parsing rules. Backslashes
            // directly before a quote are doubled and the quote is escaped; then trailing
            // backslashes are doubled so they cannot escape the closing quote. For example, say
            // "hi" becomes "say \"hi\"", and my dir\ becomes "my dir\\".
            string escaped = Regex.Replace(value, @"(\\*)""", @"$1$1\""");
            escaped = Regex.Replace(escaped, @"(\\+)$", "$1$1");
            return "\"" + escaped + "\"";
        }

        /// <summary>
        /// Walks every workflow in the directory and logs, for those of type Workflow, whether each
        /// would be skipped for this request. It returns nothing and changes no state. Workflows
        /// without scanner info are logged by Uuid and passed over; other workflow types are
        /// ignored without a log line.
        /// </summary>
        private void DebugWorkflowInfo(IFileVisitService fileVisitService, Elravo.UI.Core.Services.IDirectory targetDirectory, string modelName, string serial, bool forNetwork)
        {
            logger.OutputLog(string.Format("Target : Model Name = {0}, Serial Number = {1}, Interface = {2}", modelName, serial, forNetwork ? "Network" : "USB"));

            Elravo.Common.Collections.ReadOnlyList<Workflow> workflows = WorkflowUtil.GetWorkflows(fileVisitService, targetDirectory);
            foreach (Workflow workflow in workflows)
            {
                if (workflow.WorkflowType == Workflow.Types.WorkflowType.Workflow)
                {
                    DeviceInfoCapability scanner = WorkflowUtil.GetScannerInfo(workflow);
                    if (scanner != null)
                    {
                        logger.OutputLog(string.Format("Workflow : Model Name = {0}, Serial Number = {1}, Interface = {2}", modelName, serial, scanner.ConnectionInfo.Interface.ToString()));
                    }
                    else
                    {
                        logger.OutputLog(string.Format("No DeviceInfo : {0}", workflow.Uuid));
                        continue;
                    }

                    bool bSkip = false;
                    // With forNetwork true, only the Cloud interface counts as a match; with
                    // false, only USB does. Any other interface marks the workflow as skipped.
                    if (forNetwork)
                    {
                        if (scanner.ConnectionInfo.Interface != ConnectionType.Cloud)
                        {
                            bSkip = true;
                        }
                    }
                    else
                    {
                        if (scanner.ConnectionInfo.Interface != ConnectionType.USB)
                        {
                            bSkip = true;
                        }
                    }

                    // ConnectionInfoのクエリが大文字と小文字、および部分文字列で一致する場合のみ対象とする
                    if (!string.IsNullOrEmpty(modelName) && !string.Equals(modelName, scanner.ModelName, StringComparison.InvariantCultureIgnoreCase) 
                        && !scanner.ModelName.Contains(modelName) && !modelName.Contains(scanner.ModelName))
                    {
                        // A query model name skips the workflow only when it differs ignoring case
                        // and neither name contains the other. The containment checks are
                        // case-sensitive, so query ABC against scanner abc-100 is skipped, while
                        // query ABC-1 against ABC-100 is kept through containment.
                        bSkip = true;
                    }
                    // The serial number must match exactly apart from case. An empty query serial
                    // or model name applies no filter for that field.
                    if (!string.IsNullOrEmpty(serial) && !string.Equals(serial, scanner.SerialNumber, StringComparison.InvariantCultureIgnoreCase))
                    {
                        bSkip = true;
                    }

                    // Only the final decision reaches the log; bSkip changes nothing else.
                    logger.OutputLog(string.Format("Skip : {0}", bSkip.ToString()));
                }
            }
        }

        /// <summary>
        /// Returns the executable used to start workflow processes: the monitor path reported by
        /// the process-control service if that file exists. Otherwise it shows an internal-error
        /// dialog and returns an empty string.
        /// </summary>
        private string GetApplicationLaunchCommand()
        {
            string command = RDI.Resolve<IIPSProcessControlService>().GetMonitorPathFromDesktop();
            if (File.Exists(command))
            {
                return command;
            }

            IMainThreadService threadService = Mvx.Resolve<IMainThreadService>();
            Elravo.UI.Core.ViewModels.ErrorDialogManager dialogManager = new Elravo.UI.Core.ViewModels.ErrorDialogManager();

            IDisplayStringService displayStringService = Mvx.Resolve<IDisplayStringService>();
            string title = displayStringService.GetString("APP_APPLICATION_INTERNAL_ERROR_TITLE");
            string msg = displayStringService.GetString("APP_APPLICATION_INTERNAL_ERROR_MESSAGE");
            // The dialog is run through the main-thread service because plugin requests arrive on
            // another thread, and WPF windows must be created on the UI thread.
            threadService.InvokeOnMainThreadSynchronously(() =>
            {
                dialogManager.ShowError(title, msg, null);
            });

            return string.Empty;
        }

        /// <summary>
        /// A TimerCallback must return void, so this async void wrapper catches every exception
        /// itself; an exception escaping an async void method would be rethrown on the thread pool
        /// and could end the process.
        /// </summary>
        private async void ApplicationTerminateTimerCallback(object state)
        {
            try
            {
                await ApplicationTerminateAsync();
            }
            catch (Exception ex)
            {
                LogOutput.GetInstance().WriteAsync(LogOutput.Event.Error, "ApplicationTerminateTimerCallback failed", 8, null, LogOutput.ObjectContainer(ex));
            }
        }

        // アプリケーション終了を行う
        private async Task ApplicationTerminateAsync()
        {
            // The flag is read and cleared under the same lock that ResetApplicationTerminateTimer
            // uses. Example: a request at 30 s restarts the timer to fire at 90 s with the flag
            // set; that tick only clears the flag. If nothing else arrives, the tick at 150 s
            // finds the flag false and attempts shutdown, about two periods after the last
            // request.
            bool requestIsTimeOut = false;
            lock (_lockObj)
            {
                if (!_stillCalled)
                {
                    // 制限時間以内に処理が呼ばれなかった
                    requestIsTimeOut = true;
                }
                _stillCalled = false;
            }

            // When CloseApplicationIfNeeded returns false, the application keeps running and the
            // timer is reset, which sets the flag again. The next shutdown attempt therefore comes
            // two periods later rather than one.
            if (requestIsTimeOut)
            {
                // アプリケーション終了が必要な状態化を確認し、必要に応じて終了させる
                if (!await WorkflowEventBase.CloseApplicationIfNeeded(false))
                {
                    // 実プロセスがまだ動作中であれば、とりあえずアプリケーション終了タイマーだけ初期化する
                    ResetApplicationTerminateTimer();
                }
            }
        }

        // アプリケーション終了タイマーをリセットする
        private void ResetApplicationTerminateTimer()
        {
            // 次のアクセスが来るまでのタイムリミットまで延長する
            lock (_lockObj)
            {
                // Setting the flag means the next tick only clears it, and Change restarts the due
                // time so that tick lands a full period after this request.
                _stillCalled = true;
                // _timer is null outside no-UI mode and after Dispose, so in those cases a request
                // only sets the flag.
                if (_timer != null)
                {
                    _timer.Change(PERIOD_WAITTIME, PERIOD_WAITTIME);
                }
            }
        }

        /// <summary>
        /// disposedValue makes a second call a no-op. The timer is disposed only on the disposing
        /// path, and clearing _timer makes later ResetApplicationTerminateTimer calls skip the
        /// Change call.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // アプリケーション終了タイマーを終了する
                    if (_timer != null)
                    {
                        _timer.Dispose();
                        _timer = null;
                    }
                }

                disposedValue = true;
            }
        }

        // [Refs:2362DD09-4710-4ABB-A9E8-12F0A424FCF3] ic.iPrint.Shared.ServicePlugin.IService から呼ばれるのでこれは必要
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Root searched for workflow files and definitions by every execute, list and detail
        /// command.
        /// </summary>
        private Elravo.UI.Core.Services.IDirectory _workflowDirectory;
        private IFileVisitService _fileVisitService;
        private ISettingStoreToXMLService _settingStoreToXMLService;
        private ISettingStoreService _settingStoreService;
        /// <summary>
        /// Created only in no-UI mode; each tick runs ApplicationTerminateAsync through the async
        /// void callback.
        /// </summary>
        private Timer _timer = null;
        /// <summary>
        /// Guards _stillCalled and the timer restart, so request threads and timer ticks do not
        /// interleave their updates.
        /// </summary>
        private object _lockObj = new object();
        /// <summary>
        /// True when a request has arrived since the last timer tick. It starts false, so an idle
        /// no-UI launch is checked for shutdown at the first tick.
        /// </summary>
        private bool _stillCalled = false;
        private bool disposedValue;
        // アプリが起動されてからアプリケーションが消える時間
        private static readonly int STARTUP_WAITTIME = 60 * 1000;
        // アプリケーションが消えるまでの時間
        private static readonly int PERIOD_WAITTIME = 60 * 1000;
    }

}
