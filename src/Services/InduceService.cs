/*
 * Routes an offering or supply-basket request to one of several setup flows for a device, picking
 * the flow from the behavior code in the current induce parameters. A page-and-window check gates
 * every request and shows its own refusal dialog. The multi-device entry first picks a qualifying
 * device and either opens a browser URL or hands that device to the single-device entry. Long work
 * runs on thread-pool tasks, and dialog and setup calls are marshalled synchronously onto the main
 * thread. Success goes to a registered callback or the operation relay service; failure uploads a
 * click log with an error code. The induce parameters can also be saved to and read back from a
 * file in the offering directory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Elravo.Common;
using Elravo.Common.Log;
using Elravo.Common.Descriptor.Device;
using Elravo.Common.Descriptor.Element;
using Elravo.Functions.Device;
using Elravo.UI.Core.DisplayObjects;
using Elravo.UI.Core.Log;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ValueObjects;
using Elravo.UI.Core.ViewModels;
using MvvmCross.Platform;
using Elravo.UI.Core;
using Function = Elravo.UI.Core.Services.Function;
using System.IO;
using System.Text;

namespace Elravo.UI.Wpf.Services
{
    /// <summary>
    /// Implements the dialog listener as well, so it can pass itself to every message dialog it
    /// shows and receive the button presses.
    /// </summary>
    public class InduceService : IInduceService, IMessageDialogListener
    {
        /// <summary>
        /// Each dependency is resolved from the MvvmCross container when an instance is
        /// constructed, not on each use.
        /// </summary>
        private Elravo.UI.Core.Services.IDisplayStringService displayStringService = MvvmCross.Platform.Mvx.Resolve<Elravo.UI.Core.Services.IDisplayStringService>();
        private Elravo.UI.Core.Services.ICircleIndicatorDialogService indicatorDialogService = MvvmCross.Platform.Mvx.Resolve<Elravo.UI.Core.Services.ICircleIndicatorDialogService>();
        private Elravo.UI.Core.Services.IOfferingCapabilityRequestService offeringCapabilityRequestService = MvvmCross.Platform.Mvx.Resolve<Elravo.UI.Core.Services.IOfferingCapabilityRequestService>();
        private Elravo.UI.Core.Services.IOfferingCapability offeringCapability = MvvmCross.Platform.Mvx.Resolve<Elravo.UI.Core.Services.IOfferingCapability>();
        private Elravo.UI.Core.Services.IGetMonthlyAvgCountService getMonthlyAvgCountService = MvvmCross.Platform.Mvx.Resolve<Elravo.UI.Core.Services.IGetMonthlyAvgCountService>();
        private Elravo.UI.Core.Services.IDataStoreService dataStoreService = MvvmCross.Platform.Mvx.Resolve<Elravo.UI.Core.Services.IDataStoreService>();
        private Elravo.UI.Core.Services.IFileService fileService = MvvmCross.Platform.Mvx.Resolve<Elravo.UI.Core.Services.IFileService>();
        private int timeout = 60000;
        /// <summary>
        /// Target device of the latest MoveToSubscriptionService call; the basket dialog and the
        /// service-information refresh read it later, so a newer call replaces it for both.
        /// </summary>
        private DeviceContext devContext;
        /// <summary>
        /// Shared request state: Behavior, OfferingId, IntentId, OpenFrom and DeviceStatus are all
        /// read from here rather than from method arguments, so it must be set before a flow
        /// starts.
        /// </summary>
        private InduceParam InduceParam { get; set; } = new InduceParam();
        private string FilePath
        {
            get
            {
                // The path is built on first access and cached, so a later change of the offering
                // directory is not picked up by this instance.
                if (filePath == null)
                {
                    var filePathOfInduceParam = dataStoreService.GetOfferingDirectory().Path;
                    filePath = Path.Combine(filePathOfInduceParam, Path.Combine(filePathOfInduceParam, induceParamFileName));
                }
                return filePath;
            }
        }
        private string filePath;
        private static readonly string induceParamFileName = "InduceParam.dat";
        /// <summary>
        /// Static, so all instances share it; CanMoveToSubscriptionService uses this one for
        /// offering refusals and the next one for buy-supplies refusals.
        /// </summary>
        private static IMessageDialogService messageSubsDialogService = MvvmCross.Platform.Mvx.Resolve<Elravo.UI.Core.Services.IMessageDialogService>();
        private static IMessageDialogService messageBuySuppliesDialogService = MvvmCross.Platform.Mvx.Resolve<Elravo.UI.Core.Services.IMessageDialogService>();
        private static IServiceVisibilityChecker serviceVisibilityChecker = MvvmCross.Platform.Mvx.Resolve<IServiceVisibilityChecker>();
        private static INavigationService navigationService = MvvmCross.Platform.Mvx.Resolve<INavigationService>();
        /// <summary>
        /// When set, a successful induce is reported to this callback with the offering id instead
        /// of to the operation relay service.
        /// </summary>
        private Action<string> OnInduceCompletedAction;
        /// <summary>
        /// Casts the stored int without a range check, so a value with no matching enum member
        /// falls through every case of the switch below and nothing runs.
        /// </summary>
        private BehaviorWhenInduce Behavior
        {
            get
            {
                return (BehaviorWhenInduce)InduceParam.Behavior;
            }
        }
        #region IMessageDialogListener
        /// <summary>
        /// Dismisses first and then runs the button's own action, so this single listener serves
        /// every dialog the class shows; the pressed button must be passed because its action is
        /// invoked directly.
        /// </summary>
        public void MessageDialogButtonSelected(IMessageDialogService dialogService, MessageDialogButton button = null)
        {
            dialogService.Dismiss();
            button.PressedAction.Invoke();
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Gated entry point that validates the UI state, fixes the target device and then starts
        /// the flow chosen by Behavior on a background task; it returns before that flow runs.
        /// </summary>
        public void MoveToSubscriptionService(DeviceContext devContext, InduceParam induceParam)
        {
            if (!CanMoveToSubscriptionService())
            {
                // A refusal is reported as a USB failure only when an offering id is present; a
                // buy-supplies request without an id just stops after the refusal dialog.
                if (!string.IsNullOrEmpty(InduceParam.OfferingId))
                {
                    OnOfferingInduceCompleted(false, InduceError.Usb);
                }
                return;
            }
            // A null argument falls back to the device manager's current device.
            this.devContext = devContext ?? ApplicationService.Instance.DeviceManager.CurrentDevice;
            Task.Run(async () =>
            {
                DeviceInfoCapability deviceInfo = this.devContext.DeviceInfoCapability;
                // A network-connected device is accepted here only for the basket behavior; for
                // example Net with SetupWeb reports a Darkmode failure and shows the error dialog,
                // while USB with SetupWeb goes on to the switch.
                if (deviceInfo.ConnectionInfo.Interface == ConnectionType.Net && Behavior != BehaviorWhenInduce.InBasket_BookmarkOrWeb)
                {
                    // Dummy processing to avoid MIB crash problem (NetWork)
                    int copyCount = getMonthlyAvgCountService.GetMonthlyAvgPageCount(deviceInfo);

                    int totalTime = getMonthlyAvgCountService.GetTotalUpTime(deviceInfo);

                    // The failure is logged on its own task, before the dialog is shown.
                    OnOfferingInduceCompleted(false, InduceError.Darkmode);
                    MvvmCross.Platform.Mvx.Resolve<Elravo.UI.Core.Services.IMainThreadService>().InvokeOnMainThreadSynchronously(() =>
                    {
                        // The button's action is empty because the listener already dismisses the
                        // dialog.
                        MessageDialogButton buttonCancel = new MessageDialogButton()
                        {
                            Title = displayStringService.GetString("APP_OK_FUNCTION"),
                            PressedAction = () => { return; }
                        };
                        string title = displayStringService.GetString("OFR_SHOW_ERROR_TITLE_2");
                        string message = displayStringService.GetString("OFR_SHOW_ERROR_MESSAGE_2");
                        MvvmCross.Platform.Mvx.Resolve<Elravo.UI.Core.Services.IMessageDialogService>().Show(this, MessageDialogType.Single, title, message, new List<MessageDialogButton>() { buttonCancel });
                    });
                    return;
                }
                // Behaviors without a case, such as BrowserOnly, do nothing here; the two
                // page-based cases run synchronously and then refresh the device's service
                // information.
                switch (Behavior)
                {
                    case BehaviorWhenInduce.InBasket_BookmarkOrWeb: // from page click
                        await CallBasketInService(InduceParam.OfferingId, InduceParam.DeviceStatus);
                        break;

                    case BehaviorWhenInduce.SetupWeb: //from page click
                        // Passing false as isShowWeb is the only difference between SetupWeb and
                        // SetupBPlus, which uses the default of true.
                        await CallBocBolServiceFunction(this.devContext, InduceParam.OfferingId, false);
                        break;

                    case BehaviorWhenInduce.SetupBPlus:
                        await CallBocBolServiceFunction(this.devContext, InduceParam.OfferingId);
                        break;

                    case BehaviorWhenInduce.TransitionPage:
                        CallBrotherPlusBenefitPage(this.devContext, false, InduceParam.OfferingId);
                        UpdateServiceInformation(this.devContext);
                        break;

                    case BehaviorWhenInduce.Setup1Benefit:
                        CallOneBenefitPage(this.devContext, false, InduceParam.OfferingId);
                        UpdateServiceInformation(this.devContext);
                        break;

                    case BehaviorWhenInduce.SetupSubscription:
                        await CallSubscriptionServiceFunction(this.devContext, InduceParam.OfferingId, InduceParam.IntentId);
                        break;
                }
            });
        }

        /// <summary>
        /// Multi-device entry: stores the parameters, finds the offering, picks a device on a
        /// background task and then either opens the offering URL or continues through
        /// MoveToSubscriptionService with that device.
        /// </summary>
        public void MoveToSubscriptionServiceWithDevices(List<DeviceContext> deviceContexts, InduceParam induceParam)
        {
            this.InduceParam = induceParam;
            var mainThreadService = MvvmCross.Platform.Mvx.Resolve<Elravo.UI.Core.Services.IMainThreadService>();
            Task.Run(async () =>
            {
                // An unknown offering id ends the request silently once the processing indicator
                // is dismissed.
                var offering = GetOfferingByid(induceParam.OfferingId);
                if (!offering.HasValue)
                {
                    mainThreadService.InvokeOnMainThreadSynchronously(() => { indicatorDialogService.Dismiss(); });
                    return;
                }
                var showOffering = offering.GetValueOrDefault();

                // The fallback is the first device with no status, so when no device qualifies the
                // flow still continues with that device; an empty list gives a null key and
                // nothing happens after the indicator closes.
                var pair = new KeyValuePair<DeviceContext, DeviceStatus>(deviceContexts.FirstOrDefault(), null);

                foreach (var deviceContext in deviceContexts)
                {
                    DeviceInfoCapability devInfo = deviceContext.DeviceInfoCapability;

                    bool canGetDeviceStatus = devInfo.ConnectionInfo.Interface == ConnectionType.Net &&
                        devInfo.SupportedFunctionsList.Contains(DeviceInfoCapability.Types.SupportFunction.GetDeviceStatus3);

                    // The status is requested for every device, whatever its connection type.
                    DeviceStatus result = await offeringCapabilityRequestService.TryGetDeviceStatusByInfo(devInfo);
                    var devAndStatus = new KeyValuePair<DeviceInfoCapability, DeviceStatus>(devInfo, result);
                    bool hasError = false;
                    // The supply check passes when the trigger event differs from
                    // "consumables_low", or when it matches and the device reports supplies low.
                    bool supplyConditionRst = string.Compare(showOffering.TriggerEvent, "consumables_low") != 0 || offeringCapability.IsSupplylowStatus(result);
                    // CheckOfferingCondition can set hasError through the ref argument, and the
                    // test below requires it to be true.
                    bool conditionRst = offeringCapability.CheckOfferingCondition(devAndStatus, showOffering, ref hasError);

                    if (supplyConditionRst && conditionRst && hasError && result != null)
                    {
                        // Non-network devices qualify directly; network devices qualify only for
                        // the basket behavior and only when they support GetDeviceStatus3.
                        if (devInfo.ConnectionInfo.Interface != ConnectionType.Net ||
                            (induceParam.Behavior == (int)BehaviorWhenInduce.InBasket_BookmarkOrWeb && canGetDeviceStatus))
                        {
                            pair = new KeyValuePair<DeviceContext, DeviceStatus>(deviceContext, devAndStatus.Value);
                            // The loop stops at the application's current device; otherwise each
                            // later match overwrites the earlier one. For example, with A, B
                            // (current) and C all qualifying, B is chosen; if B does not qualify,
                            // C is.
                            if (pair.Key.DeviceInfoCapability.UniqueId.Equals(ApplicationService.Instance.CurrentDevice.UniqueId))
                                break;
                        }
                    }
                }

                mainThreadService.InvokeOnMainThreadSynchronously(() => { indicatorDialogService.Dismiss(); });

                if (pair.Key != null)
                {
                    // This is the object stored in InduceParam above, so the basket flow reads the
                    // chosen device's status from it.
                    induceParam.DeviceStatus = pair.Value;
                    if (showOffering.BehaviorWhenClicked == BehaviorWhenInduce.BrowserOnly)
                    {
                        // A login token is requested only when the URL template contains the
                        // "(LoginToken)" placeholder.
                        var loginToken = showOffering.AccessUrl.Contains("(LoginToken)") ? offeringCapability.GetOfferingUrlToken(pair.Key.DeviceInfoCapability) : string.Empty;
                        var url = offeringCapability.GetOfferingURL(showOffering, pair.Value, loginToken);
                        MvvmCross.Platform.Mvx.Resolve<Elravo.UI.Core.Services.IWebBrowserService>().Open(url);
                        // Success is reported as soon as the browser is asked to open the URL.
                        OnOfferingInduceCompleted();
                    }
                    else
                    {
                        MoveToSubscriptionService(pair.Key, induceParam);
                    }
                }
            });

            // The processing indicator is shown on the calling thread after the background task
            // has started; the task dismisses it.
            indicatorDialogService.Show(displayStringService.GetString("APP_PROCESSING_FUNCTION"));
        }

        /// <summary>
        /// Builds the offering list for all watched devices without the expiry filter and returns
        /// the first with a matching id; when none matches, First throws, the exception is caught
        /// and null is returned.
        /// </summary>
        public CheckedOffering? GetOfferingByid(string id)
        {
            var offeringList = new List<CheckedOffering>();
            var offeringVersionList = ApplicationService.Instance.DeviceManager.DeviceHistoryList
                .Where(d => d.IsWatching)
                .Select(d => d.DeviceInfoCapability)
                .ToList();
            offeringCapability.GetOfferingInfo(offeringVersionList, offeringList, needCheckExpired: false);
            try
            {
                return offeringList.First(o => o.Id == id);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Uploads the offering-clicked log for an offering that is unread or a webview offering;
        /// other or unknown offerings are ignored, and the error code is sent only when success is
        /// false.
        /// </summary>
        public void UpdateOfferingById(string offeringId, bool success, InduceError errortype, String intentId)
        {
            var offering = GetOfferingByid(offeringId);
            CheckedOffering showOffering;
            if (offering.HasValue)
            {
                showOffering = offering.GetValueOrDefault();
                if (showOffering.UnRead || showOffering.IsWebviewOffering())
                {
                }
                else
                {
                    return;
                }
            }
            else
            {
                return;
            }
            // The offering is tied to the first watched device whose model name equals its
            // ShowModel; with no such device nothing is uploaded.
            var deviceInfo = ApplicationService.Instance.DeviceManager.DeviceHistoryList
                .Where(d => d.IsWatching)
                .Select(d => d.DeviceInfoCapability)
                .FirstOrDefault(d => d.ModelName == showOffering.ShowModel);

            if (deviceInfo == null)
            {
                return;
            }
            int copyCount = getMonthlyAvgCountService.GetMonthlyAvgPageCount(deviceInfo);

            int totalTime = getMonthlyAvgCountService.GetTotalUpTime(deviceInfo);

#pragma warning disable 4014
            // Warning 4014 is disabled because the log upload and the write below are started
            // without being awaited.
            OfferingLogInformation.UploadOfferingClickedLogIfNeeded(deviceInfo, offeringId, InduceParam.OpenFrom, copyCount.ToString(), totalTime.ToString(), intentId, errorInfo: success ? null : GetErrorCode(errortype));
            LogOutput.LogWriteAsync(LogOutput.Event.Operation, "Offering click send log:" + showOffering.Id);
#pragma warning restore 4014
        }

        /// <summary>
        /// Maps the failure kind to the code sent with the log; Offline and any unlisted value
        /// share the same code.
        /// </summary>
        private string GetErrorCode(InduceError errortype)
        {
            switch (errortype)
            {
                case InduceError.Darkmode:
                    return "「BS0E02-00000001」";
                case InduceError.Usb:
                    return "「BS0E02-00000002」";
                case InduceError.Offline:
                    return "「BS0E02-00000003」";
                default:
                    return "「BS0E02-00000003」";
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Allows a request only on the home or settings page and only when no window from the
        /// views namespace other than the main window is open; on refusal it shows a dialog or
        /// animates the one already shown.
        /// </summary>
        public bool CanMoveToSubscriptionService()
        {
            bool canMoveFlag = true;

            // Read on the calling thread before switching to the main thread.
            Pages currentPage = ApplicationService.Instance.CurrentPage;

            // Runs synchronously on the main thread because it walks the application's windows and
            // shows dialogs; canMoveFlag is captured and read after the call returns.
            MvvmCross.Platform.Mvx.Resolve<Elravo.UI.Core.Services.IMainThreadService>().InvokeOnMainThreadSynchronously(() =>
            {

                if (currentPage.Equals(Pages.HomePage) || currentPage.Equals(Pages.SettingPage))
                {
                    foreach (var item in Application.Current.Windows)
                    {
                        // The match uses the window's string form, lowercased.
                        string tempString = item.ToString().ToLower();
                        if (!tempString.Contains("mainwindow") && tempString.Contains("elravo.ui.wpf.views"))
                        {
                            canMoveFlag = false;
                        }
                    }
                }
                else { canMoveFlag = false; }

                if (!canMoveFlag)
                {
                    // A request with no offering id and the basket behavior is treated as a
                    // buy-supplies request and gets the basket texts and dialog service.
                    bool isBuySupply = string.IsNullOrEmpty(InduceParam.OfferingId) && Behavior == BehaviorWhenInduce.InBasket_BookmarkOrWeb;
                    MessageDialogButton buttonCancel = new MessageDialogButton()
                    {
                        Title = displayStringService.GetString("APP_OK_FUNCTION"),
                        PressedAction = () => { return; }
                    };
                    string title = displayStringService.GetString(isBuySupply ? "BAS_SHOW_ERROR_TITLE_1" : "OFR_SHOW_ERROR_TITLE_1");
                    string message = displayStringService.GetString(isBuySupply ? "BAS_SHOW_ERROR_MESSAGE_1" : "OFR_SHOW_ERROR_MESSAGE_1");
                    IMessageDialogService messageDialogService = isBuySupply ? messageBuySuppliesDialogService : messageSubsDialogService;
                    
                    // A dialog is shown only when the service supports animation; otherwise the
                    // refusal still returns false but shows nothing.
                    if (messageDialogService is IMessageWithAnimationService messageWithAnimationService)
                    {
                        messageWithAnimationService.SetNeedSetOwnerHome(true);
                        // If the dialog is already visible it is animated instead of opened a
                        // second time.
                        if (messageWithAnimationService.CheckIsShowing())
                        {
                            messageWithAnimationService.StartAnimation();
                            return;
                        }
                        messageDialogService.Show(this, MessageDialogType.Single, title, message, new List<MessageDialogButton>() { buttonCancel });
                    }
                }
            });
            return canMoveFlag;
        }

        /// <summary>
        /// Opens the basket dialog on the main thread for the stored target device and the given
        /// status, marks the start as Bookmark when there is no offering id and passes
        /// OnOfferingInduceCompleted as its completion callback.
        /// </summary>
        private async Task CallBasketInService(string offeringId, DeviceStatus deviceStatus)
        {
            await LogOutput.GetInstance().WriteAsync(LogOutput.Event.Information, "TraceCommand");
            MvvmCross.Platform.Mvx.Resolve<Elravo.UI.Core.Services.IMainThreadService>().InvokeOnMainThreadSynchronously(() =>
            {
                DeviceStatusBasketinDisplayObject deviceStatusBasketinDisplayObject = new DeviceStatusBasketinDisplayObject(devContext.DeviceInfoCapability, deviceStatus);
                MvvmCross.Platform.Mvx.Resolve<IBasketInDialogService>().Show(deviceStatusBasketinDisplayObject, string.IsNullOrEmpty(offeringId) ? StartFrom.Bookmark : StartFrom.Offering, true, offeringId, OnOfferingInduceCompleted);
            });
        }

        #region 購読サービス

        /// <summary>
        /// Does nothing for an empty offering id or for a device without subscription-service
        /// capability; a null context falls back to the current device.
        /// </summary>
        private async Task CallSubscriptionServiceFunction(DeviceContext context, string offeringId, string intentId)
        {
            if (string.IsNullOrEmpty(offeringId))
            {
                return;
            }
            await LogOutput.GetInstance().WriteAsync(LogOutput.Event.Information, "TraceCommand");
            context = context ?? ApplicationService.Instance.DeviceManager.CurrentDevice;
            var isShowOffering = context?.ServiceInformation?.HasSubscriptionServiceCapability == true;

            if (isShowOffering)
            {
                RunSubscriptionSetupService(context, false, offeringId, intentId);
            }
        }

        /// <summary>
        /// Registers the completion callback, runs the subscription setup from the offering root
        /// and uploads the conversion log, all on the main thread; any exception is swallowed.
        /// </summary>
        private void RunSubscriptionSetupService(DeviceContext context, bool formDeviceSelected, string offeringId, string intentId)
        {
            try
            {
                MvvmCross.Platform.Mvx.Resolve<Elravo.UI.Core.Services.IMainThreadService>().InvokeOnMainThreadSynchronously(() =>
                {
                    var service = MvvmCross.Platform.Mvx.Resolve<ISubscriptionSetupService>();
                    service.SetOfferingCompletedAction(OnOfferingInduceCompleted);
                    service.Run(context, SetupRoot.Offering, offeringId);
                    OfferingLogInformation.UploadOfferingConversionLogIfNeeded(context.DeviceInfoCapability, offeringId, intentId);
                });
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region Behavior2

        /// <summary>
        /// Reports the outcome on a new task: success goes to the registered callback, or to the
        /// relay service when none is set, and failure goes to UpdateOfferingById with the stored
        /// offering and intent ids. Setup services and the basket dialog receive it as their
        /// completion callback.
        /// </summary>
        private void OnOfferingInduceCompleted(bool success = true, InduceError errortype = default(InduceError))
        {
            Task.Run(() =>
            {
                if (success)
                {
                    if (OnInduceCompletedAction != null)
                    {
                        OnInduceCompletedAction?.Invoke(InduceParam.OfferingId);
                    }
                    else
                    {
                        MvvmCross.Platform.Mvx.Resolve<IOperationRelayService>().OnOfferingInduceSuccess(InduceParam.OfferingId);
                    }
                }
                else
                {
                    UpdateOfferingById(InduceParam.OfferingId, success, errortype, InduceParam.IntentId);
                }
            });
        }
        #endregion

        #region Bol / B plus
        /// <summary>
        /// Same gate as the subscription flow: an empty offering id or a device without
        /// subscription capability stops here without reporting anything.
        /// </summary>
        private async Task CallBocBolServiceFunction(DeviceContext context, string offid, bool isShowWeb = true)
        {
            if (string.IsNullOrEmpty(offid))
            {
                return;
            }
            await LogOutput.GetInstance().WriteAsync(LogOutput.Event.Information, "TraceCommand");
            context = context ?? ApplicationService.Instance.DeviceManager.CurrentDevice;
            var isShowOffering = context?.ServiceInformation?.HasSubscriptionServiceCapability == true;

            if (isShowOffering)
            {
                RunBocBolServiceSetupService(context, isShowWeb);
            }
        }

        /// <summary>
        /// Starts the B-plus setup only when the country check passes, the device has the B-plus
        /// capability and the Bplus function is not in the hidden list; any exception is swallowed.
        /// </summary>
        private void CallBrotherPlusBenefitPage(DeviceContext context, bool formDeviceSelected, string id)
        {
            try
            {
                var invisibilityFunctions = MvvmCross.Platform.Mvx.Resolve<IChangeDefaultService>().GetHiddenFunctionList();
                var isBplusService = context.ServiceInformation?.HasBplusServiceCapability ?? false;
                var shouldGoToBPlus = serviceVisibilityChecker.CheckBPlusCountry(false) && isBplusService && !invisibilityFunctions.Contains(Elravo.UI.Core.Services.Function.Bplus);
                if (shouldGoToBPlus)
                {
                    MvvmCross.Platform.Mvx.Resolve<Elravo.UI.Core.Services.IMainThreadService>().InvokeOnMainThreadSynchronously(() =>
                    {
                        var service = MvvmCross.Platform.Mvx.Resolve<IBplusSetupService>();
                        service.SetOfferingCompletedAction(OnOfferingInduceCompleted);
                        service.Run(context, SetupRoot.Offering);
                    });
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Requires both the B-plus conditions and the subscription conditions, each with its
        /// function not hidden, before starting the one-benefit setup.
        /// </summary>
        private void CallOneBenefitPage(DeviceContext context, bool formDeviceSelected, string id)
        {
            try
            {
                var invisibilityFunctions = MvvmCross.Platform.Mvx.Resolve<IChangeDefaultService>().GetHiddenFunctionList();
                var isSubscribeService = context.ServiceInformation?.HasSubscriptionServiceCapability ?? false;
                var isBplusService = context.ServiceInformation?.HasBplusServiceCapability ?? false;
                var shouldGoToOneBenefit = serviceVisibilityChecker.CheckBPlusCountry(false) && isBplusService && !invisibilityFunctions.Contains(Elravo.UI.Core.Services.Function.Bplus) && isSubscribeService && !invisibilityFunctions.Contains(Elravo.UI.Core.Services.Function.Subscription);
                if (shouldGoToOneBenefit)
                {
                    MvvmCross.Platform.Mvx.Resolve<Elravo.UI.Core.Services.IMainThreadService>().InvokeOnMainThreadSynchronously(() =>
                    {
                        var service = MvvmCross.Platform.Mvx.Resolve<IOneBenefitSetupService>();
                        service.SetOfferingCompletedAction(OnOfferingInduceCompleted);
                        service.Run(context, SetupRoot.Offering, id);
                    });
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Refreshes the user-authentication service state for the stored target device on a
        /// background task behind the processing indicator, and reloads the home page when it is
        /// the current page.
        /// </summary>
        private void UpdateServiceInformation(DeviceContext context)
        {
            if (context == null)
                return;
            var mainThreadService = MvvmCross.Platform.Mvx.Resolve<Elravo.UI.Core.Services.IMainThreadService>();

            Task.Run(async () =>
            {
                // The indicator is dismissed once this check completes.
                await serviceVisibilityChecker.CheckUserAuthenticationServiceAsync(devContext).ConfigureAwait(false);
                mainThreadService.InvokeOnMainThreadSynchronously(() => { indicatorDialogService.Dismiss(); });
            });

            mainThreadService.InvokeOnMainThreadSynchronously(() => { indicatorDialogService.Show(displayStringService.GetString("APP_PROCESSING_FUNCTION")); });

            if (ApplicationService.Instance.CurrentPage.Equals(Elravo.UI.Core.Services.Pages.HomePage))
            {
                navigationService.MoveTo(Elravo.UI.Core.Services.Pages.HomePage);
            }
        }

        /// <summary>
        /// Checks internet access on a background task; offline, it shows the no-network error and
        /// reports an Offline failure, and online, it continues the subscription setup past its
        /// introduction step with the given web option.
        /// </summary>
        private void RunBocBolServiceSetupService(DeviceContext context, bool isShowWeb = true)
        {
            var mainThreadService = MvvmCross.Platform.Mvx.Resolve<Elravo.UI.Core.Services.IMainThreadService>();
            Task.Run(() =>
            {
                var service = MvvmCross.Platform.Mvx.Resolve<ISubscriptionSetupService>();
                var internetService = MvvmCross.Platform.Mvx.Resolve<IInternetService>();
                if (!internetService.IsInternetAvailable())
                {
                    mainThreadService.InvokeOnMainThreadSynchronously(() =>
                    {
                        // Turns off the service-setup log upload for this aborted run.
                        ServiceSetupLogInformation.Instance.ShouldUploadLog = false;
                        indicatorDialogService.Dismiss();
                        new ErrorDialogManager().ShowError(displayStringService.GetString("error_bs01_no_network_title"), displayStringService.GetString("error_bs01_no_network_message"));
                    });
                    OnOfferingInduceCompleted(false, InduceError.Offline);
                    return;
                }
                mainThreadService.InvokeOnMainThreadSynchronously(() =>
                {
                    indicatorDialogService.Dismiss();
                    service.SetOfferingCompletedAction(OnOfferingInduceCompleted);
                    service.GoNextFromIntroduction(context, null, isShowWeb);
                });
            });
            // The indicator is shown after the task starts; both branches of the task dismiss it.
            mainThreadService.InvokeOnMainThreadSynchronously(() => { indicatorDialogService.Show(displayStringService.GetString("APP_PROCESSING_FUNCTION")); });
        }

        #endregion

        #region InduceParam
        /// <summary>
        /// Passing null restores reporting through the operation relay service.
        /// </summary>
        public void SetOnInduceCompletedAction(Action<string> action)
        {
            OnInduceCompletedAction = action;
        }

        /// <summary>
        /// Deletes any saved parameter file before replacing the in-memory parameters, so
        /// GetInduceParamFromFile cannot later return an older request.
        /// </summary>
        public void SetInduceParam(InduceParam induceParam)
        {
            if (CheckInduceParamFileExits())
            {
                File.Delete(FilePath);
            }

            InduceParam = induceParam;
        }

        /// <summary>
        /// Any exception while checking is logged and treated as the file being absent.
        /// </summary>
        private bool CheckInduceParamFileExits()
        {
            try
            {
                return fileService.FileExists(FilePath);
            }
            catch
            {
                LogOutput.LogWriteAsync(LogOutput.Event.Error, "Check induceParam File Falied");
                return false;
            }
        }

        /// <summary>
        /// Returns null when the file is absent or cannot be read or parsed; the failure is only
        /// logged.
        /// </summary>
        public InduceParam GetInduceParamFromFile()
        {
            InduceParam json = null;
            try
            {
                if (CheckInduceParamFileExits())
                {
                    json = new InduceParam();
                    json = InduceParam.Deserialize(File.ReadAllText(FilePath));
                }
            }
            catch
            {
                LogOutput.LogWriteAsync(LogOutput.Event.Error, "Get InduceParam Parameters Failed");
            }
            return json;
        }

        /// <summary>
        /// Overwrites the file with the serialized parameters as UTF-8; a failure is logged and not
        /// rethrown.
        /// </summary>
        public void WriteInduceParamToFile(InduceParam induceParam)
        {
            try
            {
                string json = InduceParam.Serialize(induceParam);
                File.WriteAllText(FilePath, json, Encoding.UTF8);
            }
            catch
            {
                LogOutput.LogWriteAsync(LogOutput.Event.Error, "Write InduceParam Falied");
            }
        }
        #endregion
        #endregion
    }
}
