/*
 * Runs the BOC-BOL link registration for one device and reports its progress and errors to the
 * user. LinkBocBol creates an API service and a setup service on first use and keeps them. The
 * setup service then reports each registration state to a callback, which advances the progress
 * dialog, times each phase with the shared stopwatch and records results in
 * ServiceSetupLogInformation. An exception passed with a state becomes an error code, which is
 * classified by prefix and shown in one of three error dialogs; two of them offer a retry that
 * calls LinkBocBol again. The class also builds tracking parameters and request-origin strings,
 * reads replacement counts and subscription data from device status, and answers dialog listener
 * callbacks.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows;
using MvvmCross.Platform;
using MvvmCross.Platform.Core;
using Elravo.Common.Descriptor.Device;
using Elravo.Common.Log;
using Elravo.Functions.Device;
using Elravo.UI.Core;
using Elravo.UI.Core.DisplayObjects;
using Elravo.UI.Core.Log;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ValueObjects;
using Elravo.UI.Core.ViewModels;
using BolServiceExceptions = BolService.BOL.Exceptions;
using BolServiceBol = BolService.BOL;
using BolServiceBolApi = BolService.BOL.API;
using BolServiceBolData = BolService.Data;
using BolServiceBolSetup = BolService.BOL.Setup;
using RequestFromType = Elravo.UI.Core.Services.RequestFrom;

namespace Elravo.UI.Wpf.Services
{
    /// <summary>
    /// Base for setup services, holding the shared dialog services, the BOL service instances and
    /// the stopwatch. FinishLinkBocBolAsync and OpenRedirectPageAsync are the virtual hooks a
    /// subclass can replace.
    /// </summary>
    public class ServiceSetupBase : MvxMainThreadDispatchingObject, IServiceSetupBase, IProgressDialogListener, IMessageDialogListener
    {
        #region フィールド・プロパティ
        /// <summary>
        /// These initializers resolve from the MvvmCross container when an instance is constructed,
        /// so every one of these services must already be registered at that point.
        /// </summary>
        protected readonly ILocalizeService localizeService = Mvx.Resolve<ILocalizeService>();
        protected readonly IDisplayStringService displayStringService = Mvx.Resolve<IDisplayStringService>();
        protected readonly IProgressDialogService progressDialogService = Mvx.Resolve<IProgressDialogService>();
        protected readonly IBocBolLinkProgressDialogService bocBolLinkProgressDialogService = Mvx.Resolve<IBocBolLinkProgressDialogService>();
        protected readonly ICircleIndicatorDialogService indicatorDialogService = Mvx.Resolve<ICircleIndicatorDialogService>();
        protected readonly IMessageDialogService messageDialogService = Mvx.Resolve<IMessageDialogService>();

        protected IMainThreadService mainThreadService = Mvx.Resolve<IMainThreadService>();
        protected IServiceVisibilityChecker serviceVisibilityChecker = Mvx.Resolve<IServiceVisibilityChecker>();


        /// <summary>
        /// All three start null. LinkBocBolInternal creates bolApiService and setupService only
        /// while they are null, so later calls reuse the base URL and IP address of the first
        /// context. bolLoginService is only read by CancelSelected here.
        /// </summary>
        protected BolServiceBol.IBolLoginService bolLoginService;
        protected BolServiceBolSetup.ISetupService setupService;
        protected BolServiceBolApi.IBolApiService bolApiService;

        /// <summary>
        /// Passed as the version value of the UtmParamInfo built in GetUtmParamInfo; it stays empty
        /// until something assigns it.
        /// </summary>
        protected string offerId = "";
        /// <summary>
        /// Format used by GetRequestFrom: {0} is the app version with dots replaced by hyphens and
        /// {1} is the enum member name. For example, version 1.2.3 and BenefitSetup give
        /// windows_ips_1-2-3_BenefitSetup.
        /// </summary>
        protected const string RequestFrom = "windows_ips_{0}_{1}";

        /// <summary>
        /// Shared by the registration callback, the firmware dialog and the error dialogs. Each of
        /// them restarts or reads it, so the elapsed time recorded for a phase counts from
        /// whichever of these last restarted it.
        /// </summary>
        protected Stopwatch stopwatch = new Stopwatch();

        protected bool onlyBocBol = false;

        /// <summary>
        /// Looked up by exact, case-sensitive ModelName in GetReplaceCountInfoAsync. A Laser device
        /// whose model is in this set reports EuEligibleEll instead of Laser.
        /// </summary>
        private static readonly HashSet<string> EUBplusEligibleELLModels = new HashSet<string>
        {
            "Rendatix HL-L2350DW series",
            "Rendatix HL-L2357DW",
            "Rendatix HL-L2375DW series",
            "Rendatix DCP-L2530DW series",
            "Rendatix DCP-L2537DW",
            "Rendatix DCP-L2550DN series",
            "Rendatix MFC-L2710DW series",
            "Rendatix MFC-L2730DW series"
        };
        #endregion フィールド・プロパティ

        /// <summary>
        /// BOC-BOL連携登録
        /// </summary>
        /// <param name="context"></param>
        /// <param name="bocBolLinkDismiss"></param>
        /// <returns></returns>
        public async Task LinkBocBol(DeviceContext context, Action bocBolLinkDismiss)
        {
            // Any exception escaping the registration is logged, and then the progress dialog and
            // the caller's dismiss action are closed. Each close has its own try, so a failure in
            // one does not skip the other. The exception is not rethrown, so awaiting callers see
            // normal completion.
            try
            {
                await LinkBocBolInternal(context, bocBolLinkDismiss);
            }
            catch (Exception ex)
            {
                // The log write's task is discarded, so dismissing the dialogs does not wait for
                // logging to finish.
                _ = LogOutput.GetInstance().WriteAsync(LogOutput.Event.Unexpected, "LinkBocBol Exception", 8u, null, LogOutput.ObjectContainer(ex));

                try { mainThreadService.InvokeOnMainThreadSynchronously((Action)(() => { bocBolLinkProgressDialogService.Dismiss(); })); }
                catch (Exception iex) { _ = LogOutput.GetInstance().WriteAsync(LogOutput.Event.Unexpected, "LinkBocBol ProgressDismiss Exception", 8u, null, LogOutput.ObjectContainer(iex)); }

                try { bocBolLinkDismiss?.Invoke(); }
                catch (Exception iex) { _ = LogOutput.GetInstance().WriteAsync(LogOutput.Event.Unexpected, "LinkBocBol Dismiss Exception", 8u, null, LogOutput.ObjectContainer(iex)); }
            }
        }

        /// <summary>
        /// RegisterService invokes the callback once per state, with an exception that may be null.
        /// The switch on the state always runs before the exception check. A failure state that
        /// carries an exception therefore marks the progress dialog failed and also opens an error
        /// dialog.
        /// </summary>
        private async Task LinkBocBolInternal(DeviceContext context, Action bocBolLinkDismiss)
        {
            // The ??= style assignment keeps an existing instance, so an abort or retry works on
            // the same setup service that is currently registering.
            bolApiService = bolApiService ?? new BolServiceBolApi.BolApiService(
                new BolServiceBolApi.ApiCommandService(context.ServiceInformation.BolServiceCapability.BaseUrl, null),
                null);
            setupService = setupService ?? new BolServiceBolSetup.SetupService(
                context.DeviceInfoCapability.ConnectionInfo.IpAddress,
                bolApiService,
                null);
            // serviceLog is the same singleton as ServiceSetupLogInformation.Instance, and both
            // are used below for the same record.
            ServiceSetupLogInformation serviceLog = ServiceSetupLogInformation.Instance;
            await setupService.RegisterService(async (state, ex) =>
            {
                try
                {
                    // This check runs for every state. It requests an abort, but the switch below
                    // still handles the state that just arrived.
                    if (IsClosingBocBolLinkView)
                    {
                        // 中断
                        await AbortLinkBocBol();
                    }

                    switch (state)
                    {
                        // PotosApiStart starts timing the approval phase, and EulaApiSuccess stops
                        // it and records whole seconds. Math.Round rounds midpoints to even, so
                        // 4.6 s records 5 but 2.5 s records 2.
                        case BolServiceBolSetup.RegisterServiceState.PotosApiStart:
                            stopwatch = Stopwatch.StartNew();
                            break;
                        case BolServiceBolSetup.RegisterServiceState.EulaApiSuccess:
                            stopwatch.Stop();
                            ServiceSetupLogInformation.Instance.ApprovalDisplayTime = (int)Math.Round(stopwatch.Elapsed.TotalSeconds);
                            serviceLog.ApprovalResult = EventResult.Success;
                            // The progress dialog is shown only if the view is not closing.
                            // Awaiting the Task.Run means the stopwatch for the BOC phase restarts
                            // only after the main-thread call has returned.
                            if (!IsClosingBocBolLinkView)
                                await Task.Run((Action)(() => mainThreadService.InvokeOnMainThreadSynchronously((Action)(() => { bocBolLinkProgressDialogService.ShowDialog(); }))));
                            stopwatch = Stopwatch.StartNew();
                            break;
                        // Ends the BOC phase, moves the progress dialog to its next step and
                        // restarts timing for the BOL phase.
                        case BolServiceBolSetup.RegisterServiceState.BocRegistered:
                            stopwatch.Stop();
                            ServiceSetupLogInformation.Instance.BocRegistDisplayTime = (int)Math.Round(stopwatch.Elapsed.TotalSeconds);
                            serviceLog.BocRegistResult = EventResult.Success;
                            bocBolLinkProgressDialogService.OnNext();
                            stopwatch = Stopwatch.StartNew();
                            break;
                        case BolServiceBolSetup.RegisterServiceState.BolRegistered:
                            // The linked flag is saved first, so the stored context records the
                            // link even if a later step throws into the catch below.
                            context.IsBocBolLinked = true;
                            await ApplicationService.Instance.DeviceManager.SaveDeviceContextAsync(context);

                            // Account registration runs only when the country check passes, and it
                            // completes before the progress dialog is marked completed.
                            if (serviceVisibilityChecker.CheckBPlusCountry(false))
                                await Mvx.Resolve<IOfferingCapabilityRequestService>().RegisterAndUpdatePotosAccountAsync(context, false);

                            serviceLog.BolLinkResult = EventResult.Success;
                            bocBolLinkProgressDialogService.OnCompleted();

                            // Keeps the completed state on screen for at least 400 ms before the
                            // link check and the dismissal.
                            await Task.Delay(400);
                            await serviceVisibilityChecker.CheckBocBolLink(context);

                            mainThreadService.InvokeOnMainThreadSynchronously((Action)(() => { bocBolLinkProgressDialogService.Dismiss(); }));
                            // A virtual hook with no body in this class. It returns void, so it
                            // runs before the caller's dismiss action and is not awaited.
                            FinishLinkBocBolAsync(context);
                            await Task.Run((Action)(() => { bocBolLinkDismiss?.Invoke(); }));
                            break;
                        // These failure states only mark the progress dialog failed. An error
                        // dialog appears only through the exception check below, and only when the
                        // state arrived with an exception.
                        case BolServiceBolSetup.RegisterServiceState.HasError:
                        case BolServiceBolSetup.RegisterServiceState.EulaApiFailed:
                        case BolServiceBolSetup.RegisterServiceState.BocRegisterFailed:
                        case BolServiceBolSetup.RegisterServiceState.BolRegisterFailed:
                            // 異常系
                            bocBolLinkProgressDialogService.OnFailed();
                            break;
                        default:
                            break;
                    }
                    // The only suppressed combination is EulaApiFailed while
                    // IsClosingBocBolLinkView is true. Any other state with an exception shows an
                    // error dialog, and the dismiss action passed to it closes the progress dialog
                    // and then the caller's view, in that order.
                    if (ex != null)
                    {
                        if (state != BolServiceBolSetup.RegisterServiceState.EulaApiFailed || !IsClosingBocBolLinkView)
                        {
                            bocBolLinkProgressDialogService.OnFailed();
                            Action dismiss = () =>
                            {
                                bocBolLinkProgressDialogService.Dismiss();
                                bocBolLinkDismiss?.Invoke();
                            };
                            ShowErrorDialog(ex, context, dismiss, state);
                        }
                    }
                }
                catch (Exception iex)
                {
                    // Failures inside the callback are logged and both dialogs are closed as in
                    // LinkBocBol. The callback does not rethrow, so RegisterService sees it
                    // complete normally.
                    _ = LogOutput.GetInstance().WriteAsync(LogOutput.Event.Unexpected, "LinkBocBol Callback Exception", 8u, null, LogOutput.ObjectContainer(iex));
                    try { mainThreadService.InvokeOnMainThreadSynchronously((Action)(() => { bocBolLinkProgressDialogService.Dismiss(); })); }
                    catch (Exception iiex) { _ = LogOutput.GetInstance().WriteAsync(LogOutput.Event.Unexpected, "LinkBocBol Callback ProgressDismiss Exception", 8u, null, LogOutput.ObjectContainer(iiex)); }

                    try { bocBolLinkDismiss?.Invoke(); }
                    catch (Exception iiex) { _ = LogOutput.GetInstance().WriteAsync(LogOutput.Event.Unexpected, "LinkBocBol Callback Dismiss Exception", 8u, null, LogOutput.ObjectContainer(iiex)); }
                }
            }, null);
        }

        /// <summary>
        /// Does nothing until LinkBocBol has created a setup service. Retrying after an
        /// authorization error calls this before starting again.
        /// </summary>
        public async Task AbortLinkBocBol()
        {
            if (setupService != null)
                await setupService.AbortRegisterService();
        }

        /// <summary>
        /// Read on every registration callback to decide whether to abort and whether to show the
        /// progress dialog.
        /// </summary>
        public bool IsClosingBocBolLinkView { get; set; }

        /// <summary>
        /// BOC-BOL連携登録完了時の末尾処理
        /// </summary>
        /// <param name="context"></param>
        protected virtual void FinishLinkBocBolAsync(DeviceContext context) { }

        /// <summary>
        /// Call OpenRedirectPage on the appropriate view based on which page user on IPS.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="skipGuidance"></param>
        /// <returns></returns>
        protected virtual Task OpenRedirectPageAsync(DeviceContext context, bool skipGuidance = false)
        {
            return null;
        }

        /// <summary>
        /// On the main thread, closes the introduction view first, when one is given, and then
        /// opens the link dialog with this instance passed to it.
        /// </summary>
        protected void ShowBocBolLinkView(DeviceContext context, Action introductionDismiss = null)
        {
            mainThreadService.InvokeOnMainThreadSynchronously((Action)(() =>
            {
                introductionDismiss?.Invoke();
                Mvx.Resolve<IBocBolLinkDialogService>().Show(context, this);
            }));
        }

        protected void ShowConnectionErrorDialog(DeviceContext context)
        {
            mainThreadService.InvokeOnMainThreadSynchronously((Action)(() =>
            {
                // Only the ELL panel flag depends on the device. The error code is fixed at
                // BS0104-, the auth panel type is Undetermined and the one-line flag is false.
                bool isModelELL = context.DeviceInfoCapability.PanelType == DeviceInfoCapability.Types.PanelType.ELL;
                ErrorInfo errorInfo = Mvx.Resolve<IErrorMessageService>().GetSetupServiceErrorInfo("BS0104-", isModelELL, displayStringService, DeviceInfoCapability.Types.BolAuthPanelType.Undetermined, false);
                new ErrorDialogManager().ShowError(errorInfo, null);
            }));
        }

        /// <summary>
        /// The result comes through a TaskCompletionSource. The update button completes it with the
        /// outcome of UpdateAsync. Otherwise it is completed with false once Show returns, if the
        /// update button has not set isUpdatePressed by then.
        /// </summary>
        protected async Task<bool> ShowFirmUpdateRequiredDialog(DeviceContext device)
        {

            bool result = false;
            var tcs = new TaskCompletionSource<bool>();
            mainThreadService.InvokeOnMainThreadSynchronously((Action)(() =>
            {
                bool isUpdatePressed = false;
                MessageDialogButton updateButton = new MessageDialogButton
                {
                    Title = displayStringService.GetString("APP_FIRMWARE_UPDATE_FUNCTION"),
                    PressedActionAsync = async () =>
                    {
                        try
                        {
                            isUpdatePressed = true;
                            ApplicationService.Instance.IsNeedToUpdateFirmwareInfo = true;
                            // Reuses the top status display object only when it has the same
                            // device ID; otherwise builds a new one from the given context.
                            var displayObject = TopStatusViewModel.DeviceStatusDisplayObject?.CurrentDevice;
                            if (displayObject == null || displayObject.DeviceInfo.DeviceId != device.DeviceInfoCapability.DeviceId)
                            {
                                displayObject = new DeviceInfoDisplayObject(device, null);
                            }
                            result = await Mvx.Resolve<IFirmwareUpdateDialogService>().UpdateAsync(displayObject, true);
                            tcs.SetResult(result);
                        }
                        finally
                        {
                            // TrySetResult is ignored if a result is already set. If UpdateAsync
                            // throws, this still completes the task with false, so the awaiting
                            // method does not hang, and the exception still leaves the button
                            // action.
                            tcs.TrySetResult(result);
                        }
                    }
                };
                MessageDialogButton cancelButton = new MessageDialogButton
                {
                    Title = displayStringService.GetString("APP_CANCEL_FUNCTION"),
                    PressedAction = () => { tcs.SetResult(result); }
                };
                List<MessageDialogButton> messageDialogButtons = new List<MessageDialogButton> { updateButton, cancelButton };
                // Restarts the shared stopwatch, so it now measures how long this dialog stays
                // until a result is known, replacing whatever phase it was timing.
                stopwatch = Stopwatch.StartNew();
                messageDialogService.Show(this, MessageDialogType.WarnError, displayStringService.GetString("APP_FIRMWARE_UPDATE_ERROR_TITLE"),
                    displayStringService.GetString("APP_FIRMWARE_UPDATE_ERROR_MESSAGE"), messageDialogButtons, false, "", null, false, "", null, false, true);
                if (!isUpdatePressed)
                {
                    tcs.TrySetResult(result);
                    // The rejection time is stored and saved synchronously with Wait only when the
                    // update button was not pressed.
                    device.FirmwareUpdateRejectedDate = System.DateTime.Now;
                    ApplicationService.Instance.DeviceManager.SaveDeviceContextAsync(device).Wait();
                }
            }));
            result = await tcs.Task;
            stopwatch.Stop();
            ServiceSetupLogInformation.Instance.FirmwareUpdateDisplayTime = (int)Math.Round(stopwatch.Elapsed.TotalSeconds);
            // Recorded as Success only when UpdateAsync returned true; cancel and rejection both
            // record Failure.
            ServiceSetupLogInformation.Instance.FirmwareUpdateResult = result ? EventResult.Success : EventResult.Failure;

            return result;
        }

        /// <summary>
        /// エラーダイアログの表示
        /// </summary>
        /// <param name="ex"></param>
        /// <param name="context"></param>
        /// <param name="bocBolLinkDismiss"></param>
        /// <param name="state"></param>
        protected void ShowErrorDialog(Exception ex, DeviceContext context, Action bocBolLinkDismiss, BolServiceBolSetup.RegisterServiceState state)
        {
            // Routes an exception to one of three dialogs. For example, an exception with no
            // device error code gives an empty string, so no log is uploaded and the normal dialog
            // is used. A code starting BS0102- goes to the authorization dialog, and one starting
            // BS0104-00000003 goes to the machine-problem dialog.
            IErrorMessageService errorMessageService = Mvx.Resolve<IErrorMessageService>();
            bool panelTypeIsELL = context.DeviceInfoCapability.PanelType == DeviceInfoCapability.Types.PanelType.ELL;
            bool lcdModelIsELLELLe1Line = BocBolLinkDeviceTableData.IsELLELLeOneLineModel(context.DeviceInfoCapability.ModelName);
            DeviceInfoCapability.Types.BolAuthPanelType bolAuthPanelType = BocBolLinkDeviceTableData.GetBolAuthPanelType(context.DeviceInfoCapability);
            string errorCode = GetErrorCode(ex);
            if (!string.IsNullOrEmpty(errorCode))
            { // エラーコードが空の場合はログを採取しない
                ServiceSetupLogInformation.UploadErrorLogIfNeeded(context.DeviceInfoCapability,
                                                                  errorCode);
            }
            ErrorInfo errorInfo = errorMessageService.GetSetupServiceErrorInfo(errorCode, panelTypeIsELL, displayStringService,
                bolAuthPanelType, lcdModelIsELLELLe1Line);
            SetupErrorType errorType = GetSetupErrorType(errorCode);
            mainThreadService.InvokeOnMainThreadSynchronously((Action)(() =>
            {
                // The general progress dialog is closed before any error dialog opens. The link
                // progress dialog is closed only through the dismiss action that is passed in.
                progressDialogService.Dismiss();
                switch (errorType)
                {
                    case SetupErrorType.Authorize:
                        ShowAuthorizationErrorDialog(errorInfo, context, bocBolLinkDismiss);
                        break;
                    case SetupErrorType.RBoxOrMarsSocketConnect:
                    case SetupErrorType.ReceiveRBoxInfoResponse:
                    case SetupErrorType.RBoxProcessing:
                        ShowMachineProblemErrorDialog(errorInfo, context, bocBolLinkDismiss, errorType);
                        break;
                    case SetupErrorType.NormalError:
                    default:
                        // 一般的なエラー
                        ShowNormalErrorDialog(errorInfo, context, bocBolLinkDismiss, state);
                        break;
                }
            }));
        }

        /// <summary>
        /// The timing switch runs only when the error dialog's button is pressed. It reads the
        /// stopwatch without stopping it; for example, BolRegisterFailed records the time since the
        /// restart at BocRegistered. bocBolLinkDismiss runs right after ShowError returns, not from
        /// that button.
        /// </summary>
        protected void ShowNormalErrorDialog(ErrorInfo errorInfo, DeviceContext context, Action bocBolLinkDismiss, BolServiceBolSetup.RegisterServiceState state)
        {
            ErrorDialogManager errorDialogManager = new ErrorDialogManager();
            errorDialogManager.ShowError(
                errorInfo,
                () =>
                {
                    // エラーダイアログのボタンが押されたら表示時間を記録する
                    switch (state)
                    {
                        case BolServiceBolSetup.RegisterServiceState.EulaApiFailed:
                            ServiceSetupLogInformation.Instance.ApprovalDisplayTime = (int)Math.Round(stopwatch.Elapsed.TotalSeconds);
                            ServiceSetupLogInformation.Instance.ApprovalResult = EventResult.Failure;
                            break;
                        case BolServiceBolSetup.RegisterServiceState.BocRegisterFailed:
                            ServiceSetupLogInformation.Instance.BocRegistDisplayTime = (int)Math.Round(stopwatch.Elapsed.TotalSeconds);
                            ServiceSetupLogInformation.Instance.BocRegistResult = EventResult.Failure;
                            break;
                        case BolServiceBolSetup.RegisterServiceState.BolRegisterFailed:
                            ServiceSetupLogInformation.Instance.BolLinkDisplayTime = (int)Math.Round(stopwatch.Elapsed.TotalSeconds);
                            ServiceSetupLogInformation.Instance.BolLinkResult = EventResult.Failure;
                            break;
                        default:
                            break;
                    }
                });
            if (bocBolLinkDismiss != null) bocBolLinkDismiss();
        }

        /// <summary>
        /// Retry first aborts the current registration and then starts LinkBocBol again with the
        /// same context and dismiss action. If that throws, the dismiss action is attempted and the
        /// exception is rethrown. Cancel has no action of its own. If Show returns without a retry,
        /// approval is recorded as Failure with the running stopwatch time and the view is
        /// dismissed.
        /// </summary>
        protected void ShowAuthorizationErrorDialog(ErrorInfo errorInfo, DeviceContext context, Action bocBolLinkDismiss)
        {
            mainThreadService.InvokeOnMainThreadSynchronously((Action)(() =>
            {
                bool isRetryPressed = false;
                MessageDialogButton retryButton = new MessageDialogButton
                {
                    Title = displayStringService.GetString("APP_RETRY_FUNCTION"),
                    PressedActionAsync = async () =>
                    {
                        isRetryPressed = true;
                        try
                        {
                            await AbortLinkBocBol();
                            await LinkBocBol(context, bocBolLinkDismiss);
                        }
                        catch
                        {
                            try { bocBolLinkDismiss?.Invoke(); }
                            catch { }
                            throw;
                        }
                    }
                };
                MessageDialogButton cancelButton = new MessageDialogButton
                {
                    Title = displayStringService.GetString("APP_CANCEL_FUNCTION"),
                };
                var messageDialogButtons = new List<MessageDialogButton> { retryButton, cancelButton };
                messageDialogService.Show(this, MessageDialogType.WarnError, errorInfo.Title, errorInfo.Message, messageDialogButtons, false, "", null, false, "", null, false, true);
                if (!isRetryPressed)
                {
                    ServiceSetupLogInformation.Instance.ApprovalDisplayTime = (int)Math.Round(stopwatch.Elapsed.TotalSeconds);
                    ServiceSetupLogInformation.Instance.ApprovalResult = EventResult.Failure;
                    bocBolLinkDismiss?.Invoke();
                }
            }));
        }

        /// <summary>
        /// Unlike the authorization dialog, retry here calls LinkBocBol without aborting first.
        /// When the dialog is closed without a retry, the failure is recorded against the BOC
        /// phase, not the approval phase.
        /// </summary>
        protected void ShowMachineProblemErrorDialog(ErrorInfo errorInfo, DeviceContext context, Action bocBolLinkDismiss, SetupErrorType errorType)
        {
            mainThreadService.InvokeOnMainThreadSynchronously((Action)(() =>
            {
                bool isRetryPressed = false;
                MessageDialogButton retryButton = new MessageDialogButton
                {
                    Title = displayStringService.GetString("APP_RETRY_FUNCTION"),
                    PressedActionAsync = async () =>
                    {
                        isRetryPressed = true;
                        try
                        {
                            await LinkBocBol(context, bocBolLinkDismiss);
                        }
                        catch
                        {
                            try { bocBolLinkDismiss?.Invoke(); }
                            catch { }
                            throw;
                        }
                    }
                };
                MessageDialogButton cancelButton = new MessageDialogButton
                {
                    Title = displayStringService.GetString("APP_CANCEL_FUNCTION"),
                };
                var messageDialogButtons = new List<MessageDialogButton> { retryButton, cancelButton };
                messageDialogService.Show(this, MessageDialogType.WarnError, errorInfo.Title, errorInfo.Message, messageDialogButtons, false,
                    "", null, true,
                    displayStringService.GetString("APP_ADMIN_SETTING_FUNCTION"), () =>
                    {
                        // The admin-setting button opens the device's admin page on a pool task
                        // that is not awaited. A processing indicator is shown on the main thread
                        // and is dismissed once OpenAdminPage returns.
                        var openEwsService = Mvx.Resolve<IOpenEWSService>();
                        var indicator = Mvx.Resolve<ICircleIndicatorDialogService>();
                        Task.Run(() =>
                        {
                            openEwsService.OpenAdminPage(context.DeviceInfoCapability, errorType);
                            mainThreadService.InvokeOnMainThreadSynchronously((Action)(() => indicator.Dismiss()));
                        });
                        mainThreadService.InvokeOnMainThreadSynchronously((Action)(() =>
                        indicator.Show(displayStringService.GetString("APP_PROCESSING_FUNCTION"), WindowStartupLocation.CenterOwner)));
                    }, false, true);
                if (!isRetryPressed)
                {
                    ServiceSetupLogInformation.Instance.BocRegistDisplayTime = (int)Math.Round(stopwatch.Elapsed.TotalSeconds);
                    ServiceSetupLogInformation.Instance.BocRegistResult = EventResult.Failure;
                    bocBolLinkDismiss?.Invoke();
                }
            }));
        }

        /// <summary>
        /// An OnlineConfigException is first converted with ToInitialization. The code is then
        /// taken only from a DeviceException. Any other exception yields an empty string.
        /// </summary>
        protected static string GetErrorCode(Exception exception)
        {
            Exception ex = exception;
            if (ex is BolServiceExceptions.OnlineConfigException bpe)
            {
                ex = bpe.ToInitialization();
            }
            if (ex is BolServiceExceptions.DeviceException de)
            {
                return de.ErrorCode.ConvertToString();
            }
            return string.Empty;
        }

        /// <summary>
        /// Matches by prefix, and anything unmatched is NormalError. For example, the bare code
        /// BS0104- used by ShowConnectionErrorDialog does not start with BS0104-00000001, so it is
        /// classified as NormalError.
        /// </summary>
        protected static SetupErrorType GetSetupErrorType(string errorCode)
        {

            if (errorCode.StartsWith("BS0102-"))
            {
                return SetupErrorType.Authorize;
            }
            if (errorCode.StartsWith("BS0104-00000001") ||
                errorCode.StartsWith("BS0106-00000001"))
            {
                return SetupErrorType.RBoxOrMarsSocketConnect;
            }
            if (errorCode.StartsWith("BS0104-00000003") ||
                errorCode.StartsWith("BS0106-00000003"))
            {
                return SetupErrorType.ReceiveRBoxInfoResponse;
            }
            if (errorCode.StartsWith("BS0104-00000004") ||
                errorCode.StartsWith("BS0106-00000004"))
            {
                return SetupErrorType.RBoxProcessing;
            }
            return SetupErrorType.NormalError;
        }


        /// <summary>
        /// Maps the request origin to a page name. Default and any unlisted value give
        /// benefit-home-icon. Source and medium are fixed to ips-desktop and app, and the version
        /// is offerId.
        /// </summary>
        public BolServiceBolData.UtmParamInfo GetUtmParamInfo(String openPage, RequestFrom requestfrom)
        {
            string newPage = String.Empty;
            string version = offerId;
            var localizeService = Mvx.Resolve<ILocalizeService>();
            switch (requestfrom)
            {
                case RequestFromType.BenefitSetup: newPage = "benefit-setup"; break;
                case RequestFromType.AccountInitial: newPage = "account-initial"; break;
                case RequestFromType.AccountSetting: newPage = "account-setting"; break;
                case RequestFromType.BenefitBanner: newPage = "benefit-banner"; break;
                case RequestFromType.BenefitOffer: newPage = "benefit-offer"; break;
                default: newPage = "benefit-home-icon"; break;
            }
            return new BolServiceBolData.UtmParamInfo("ips-desktop", "app", newPage, version);
        }

        /// <summary>
        /// Notification maps to BenefitOffer. BenefitHomeIcon and any other root give Default.
        /// AccountInitial and AccountSetting are never produced here.
        /// </summary>
        public RequestFrom ConvertToRequestFrom(SetupRoot setupRoot)
        {
            RequestFrom requestFrom = RequestFromType.Default;
            switch (setupRoot)
            {
                case SetupRoot.BenefitSetup:
                    requestFrom = RequestFromType.BenefitSetup;
                    break;
                case SetupRoot.Notification:
                    requestFrom = RequestFromType.BenefitOffer;
                    break;
                case SetupRoot.BenefitBanner:
                    requestFrom = RequestFromType.BenefitBanner;
                    break;
                case SetupRoot.BenefitHomeIcon:
                default:
                    requestFrom = RequestFromType.Default;
                    break;
            }
            return requestFrom;
        }

        public string GetRequestFrom(RequestFrom request)
        {
            // For example, version 2.0.1 becomes 2-0-1 before it is placed into the RequestFrom
            // format.
            string appVersion = Mvx.Resolve<IApplicationInformationService>().GetVersion().Replace(".", "-");
            return String.Format(RequestFrom, appVersion, request.ToString());
        }

        /// <summary>
        /// Starts with Undetermined category and color and all counts at -1. Any exception is
        /// logged and the values gathered so far are returned; a null supply list, for example,
        /// throws in the first foreach and yields the all-undetermined result.
        /// </summary>
        public async Task<BolServiceBol.ReplaceCountInfo> GetReplaceCountInfoAsync(DeviceContext context)
        {
            var deviceCategory = BolServiceBol.ReplaceCountInfo.DeviceCategory.Undetermined;
            var colorType = BolServiceBol.ReplaceCountInfo.ColorType.Undetermined;
            int replaceCountBlack = -1, replaceCountCyan = -1, replaceCountMagenta = -1, replaceCountYellow = -1;
            try
            {


                var deviceStatus = ApplicationService.Instance.DeviceStatusService.DeviceStatus;
                var supplyStatusList = deviceStatus?.Supplies?.SupplyStatus;

                // If any supply is an isolation mark, the method returns at once with only the
                // category set and the counts left at -1.
                foreach (var supply in supplyStatusList)
                {
                    if (DeviceStatusService.GetSupplyStatusType(supply.SupplyStatusType?.ID) ==
                        SupplyStatusType.IsolationMark)
                    {

                        deviceCategory = BolServiceBol.ReplaceCountInfo.DeviceCategory.IsolationMark;

                        return new BolServiceBol.ReplaceCountInfo(deviceCategory, colorType, replaceCountBlack,
                            replaceCountCyan, replaceCountMagenta, replaceCountYellow);
                    }
                }

                // Laser is split by the model set. InkJet with supply method ID 2 returns
                // NotEligible immediately. Other categories stay Undetermined but continue to the
                // color and count steps.
                switch (context.DeviceInfoCapability.Category)
                {
                    case DeviceInfoCapability.Types.DeviceCategory.Laser:
                        if (EUBplusEligibleELLModels.Contains(context.DeviceInfoCapability.ModelName))
                        {
                            deviceCategory = BolServiceBol.ReplaceCountInfo.DeviceCategory.EuEligibleEll;
                        }
                        else
                        {
                            deviceCategory = BolServiceBol.ReplaceCountInfo.DeviceCategory.Laser;
                        }
                        break;
                    case DeviceInfoCapability.Types.DeviceCategory.InkJet:
                        if (deviceStatus.SupplyMethodType?.ID == 2)
                        {
                            deviceCategory = BolServiceBol.ReplaceCountInfo.DeviceCategory.NotEligible;

                            return new BolServiceBol.ReplaceCountInfo(deviceCategory, colorType, replaceCountBlack,
                            replaceCountCyan, replaceCountMagenta, replaceCountYellow);
                        }
                        deviceCategory = BolServiceBol.ReplaceCountInfo.DeviceCategory.Inkjet;
                        break;
                    default:
                        break;
                }

                // Scans the supplies in order. ID 1 sets Color and keeps scanning, and the first
                // ID from 2 to 4 sets Mono and stops. So ["1","3"] gives Mono, ["1"] gives Color,
                // and a list with neither stays Undetermined.
                bool isToner = false;
                foreach (var supplyStatus in supplyStatusList)
                {
                    switch (supplyStatus.SupplyType?.ID)
                    {
                        case "1":
                            colorType = BolServiceBol.ReplaceCountInfo.ColorType.Color;
                            continue;
                        case "2":
                        case "3":
                        case "4":
                            colorType = BolServiceBol.ReplaceCountInfo.ColorType.Mono;
                            isToner = true;
                            break;
                        default:
                            continue;
                    }
                    if (isToner) break;
                }

                // The provider is created with a 6 s timeout and its creation task is waited on
                // synchronously through Result before the replacement-count query is awaited.
                var infoResult = await DeviceStatusProvider2.Create(context.DeviceInfoCapability, CultureInfo.CurrentCulture, TimeSpan.FromMilliseconds(6000), false).
                    Result.Item2.GetReplaceCountInformation();
                if (infoResult != null)
                {
                    // Values below -1 are clamped to -1, so -5 becomes -1 while 0 and positive
                    // counts pass through. A null result leaves all four counts at -1.
                    replaceCountBlack = infoResult.ReplaceCountInfo.BlackInkTonnerReplaceCount < -1 ? -1 : infoResult.ReplaceCountInfo.BlackInkTonnerReplaceCount;
                    replaceCountCyan = infoResult.ReplaceCountInfo.CyanInkTonnerReplaceCount < -1 ? -1 : infoResult.ReplaceCountInfo.CyanInkTonnerReplaceCount;
                    replaceCountMagenta = infoResult.ReplaceCountInfo.MagentaInkTonnerReplaceCount < -1 ? -1 : infoResult.ReplaceCountInfo.MagentaInkTonnerReplaceCount;
                    replaceCountYellow = infoResult.ReplaceCountInfo.YellowInkTonnerReplaceCount < -1 ? -1 : infoResult.ReplaceCountInfo.YellowInkTonnerReplaceCount;
                }
            }
            catch (Exception ex)
            {
                await LogOutput.GetInstance().WriteAsync(LogOutput.Event.Unexpected, $"{ex}", 8u, null, LogOutput.ObjectContainer(ex)).ConfigureAwait(false);
            }
            return new BolServiceBol.ReplaceCountInfo(deviceCategory, colorType, replaceCountBlack, replaceCountCyan, replaceCountMagenta, replaceCountYellow);
        }
        /// <summary>
        /// Returns the cached subscription info only when it exists and its device UniqueId matches
        /// the context. Otherwise it queries the device with a 6 s timeout and returns null if the
        /// result or its status is null.
        /// </summary>
        public static async Task<DeviceStatus.SubscInformationClass> GetSubscInformation(DeviceContext context)
        {
            var subscInfomation = ApplicationService.Instance?.DeviceStatusService?.DeviceStatus?.SubscInformation;
            if (subscInfomation != null
                && ApplicationService.Instance.DeviceStatusService.DeviceInfo.UniqueId.Equals(context.DeviceInfoCapability.UniqueId))
            {
                return subscInfomation;
            }

            // BrYnSvcの扱いを判断するプロバイダを使って、デバイス情報を取得する
            bool useBrYnSvc = Mvx.Resolve<ICheckUseBrYnSvcService>().CheckNeedUseBrYnSvc(context.DeviceInfoCapability);
            var provider = DeviceStatusProvider2.Create(context.DeviceInfoCapability, CultureInfo.CurrentCulture, TimeSpan.FromMilliseconds(6000), useBrYnSvc);
            var result = await provider.Result.Item2.GetDeviceStatus(true);

            return result?.DeviceStatus?.SubscInformation;
        }

        public void CancelSelected()
        {
            // Cancels a login only if a login service has been set, then closes the general
            // progress dialog.
            bolLoginService?.CancelLogin();
            progressDialogService.Dismiss();
        }

        public void FinishSelected()
        {
        }

        public void NextScanTwoinoneSelected()
        {
        }

        public void FinishTwoinoneSelected()
        {
        }

        public void MessageDialogButtonSelected(IMessageDialogService dialogService, MessageDialogButton button)
        {
            // The dialog is closed before the button's synchronous PressedAction runs.
            // PressedActionAsync is not invoked from here.
            dialogService.Dismiss();
            button.PressedAction?.Invoke();
        }
    }
}
