/*
 * Decides which offer page to show for a device and opens it. Run first does its checks on a
 * background task, then switches on the result on the main thread. That task checks the network
 * and the WebView2 runtime, records the login state in the shared ServiceSetupLogInformation
 * singleton, and picks a NextAction from the account token and the user's service list. The task
 * dismisses the processing indicator when it finishes, and the main thread reads the chosen
 * NextAction only after the indicator's Show call returns. OpenOneBenefitPage follows the same
 * pattern: it builds the page URL on a background task, shows a web view, and sends the state the
 * page reports on to the B+ or subscription setup flow.
 */
namespace Elravo.UI.Wpf.Services
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Threading.Tasks;
    using System.Windows;
    using BolService.BOL;
    using BolService.BOL.WebCallback;
    using MvvmCross.Platform;
    using Elravo.Common.Log;
    using Elravo.UI.Core.Log;
    using Elravo.UI.Core.Services;
    using Elravo.UI.Core.ValueObjects;
    using Elravo.UI.Core.ViewModels;

    /// <summary>
    /// Offer B+ Setup Service.
    /// </summary>
    /// <see cref="OneBenefitSetupService"/>
    public class OneBenefitSetupService : ServiceSetupBase, IOneBenefitSetupService
    {
        /// <summary>
        /// B+ setup result.
        /// </summary>
        private bool bplusSetupResult = false;
        /// <summary>
        /// Holds the callback set through SetOfferingCompletedAction and stays null until then, so
        /// the invocations in Run use ?. and quietly do nothing when no callback is registered.
        /// </summary>
        private Action<bool, InduceError> offerCompletedAction;

        /// <summary>
        /// Both setup services are resolved from the Mvx container when the instance is
        /// constructed, so they must be registered before this service is created.
        /// </summary>
        private readonly IBplusSetupService bplusSetupService = Mvx.Resolve<IBplusSetupService>();
        private readonly ISubscriptionSetupService subscriptionSetupService = Mvx.Resolve<ISubscriptionSetupService>();

        /// <summary>
        /// brother_plus_eu.
        /// </summary>
        private readonly string brotherPlusEUString = "brother_plus_eu";

        /// <summary>
        /// ecoproofficial_eu.
        /// </summary>
        private readonly string ecoproString = "ecoproofficial_eu";

        /// <summary>
        /// cmps.
        /// </summary>
        private readonly string cmpsString = "cmps";

        /// <summary>
        /// Written by the background task in Run and read by the switch on the main thread; it is
        /// reset to End at the start of each run, so a run that returns early opens no page.
        /// </summary>
        private NextAction nextAction = NextAction.End;

        /// <summary>
        /// Start the offer application process.
        /// </summary>
        /// <param name="context">Device context.</param>
        /// <param name="rootType">Root type.</param>
        /// <param name="offerId">offer id.</param>
        /// <returns>
        /// Returns true if executed successfully.
        /// </returns>
        public bool Run(DeviceContext context, SetupRoot rootType = SetupRoot.Others, string offerId = "")
        {
            // The field is reset before the background task starts, so a value left from an
            // earlier call cannot open a page if this run exits early.
            this.nextAction = NextAction.End;
            /// <summary>
            /// In process.
            /// </summary>
            /// <see cref="NextAction"/>
            _ = Task.Run(async () =>
            {
                // Without a network, log upload is turned off and the indicator is dismissed. The
                // error dialog is skipped when the call came from the acquire-right helper, and
                // the callback receives false with NotConnectToNetwork.
                if (!Mvx.Resolve<IInternetService>().IsInternetAvailable())
                {
                    this.mainThreadService.InvokeOnMainThreadSynchronously(() =>
                    {
                        ServiceSetupLogInformation.Instance.ShouldUploadLog = false;
                        this.indicatorDialogService.Dismiss();
                        if (rootType != SetupRoot.FromAcquireRightHelper)
                        {
                            new ErrorDialogManager().ShowError(this.displayStringService.GetString("error_bs01_no_network_title"), this.displayStringService.GetString("error_bs01_no_network_message"));
                        }
                    });
                    this.offerCompletedAction?.Invoke(false, InduceError.NotConnectToNetwork);
                    return;
                }

                // A missing WebView2 runtime is handled like the offline case, with its own error
                // strings. It returns before the log data is cleared, and nextAction stays End.
                if (!this.serviceVisibilityChecker.IsWebView2RutimeInstalled())
                {
                    this.mainThreadService.InvokeOnMainThreadSynchronously(() =>
                    {
                        ServiceSetupLogInformation.Instance.ShouldUploadLog = false;
                        this.indicatorDialogService.Dismiss();
                        if (rootType != SetupRoot.FromAcquireRightHelper)
                        {
                            new ErrorDialogManager().ShowError(this.displayStringService.GetString("error_bs0200_00000000_title"), this.displayStringService.GetString("error_bs0201_00000010_message"));
                        }
                    });
                    return;
                }

                // From here on the checks have passed, so the callback is told true with NoError
                // before the token and service lookups run.
                this.offerCompletedAction?.Invoke(true, InduceError.NoError);
                // The log singleton is cleared first so that this run's fields start fresh, and
                // only then is Root recorded. OpenOneBenefitPage later reads Root back to build
                // the request source.
                ServiceSetupLogInformation.Instance.Clear();
                ServiceSetupLogInformation.Instance.Root = rootType;
                var token = await this.serviceVisibilityChecker.GetBolAccountToken();
                if (string.IsNullOrEmpty(token))
                {
                    ServiceSetupLogInformation.Instance.InitialLoginResult = LoginStatus.None;
                }
                else
                {
                    var tokenValid = await this.serviceVisibilityChecker.CheckTokenValidAsync();
                    // With a token present, an empty result from the validity check is recorded as
                    // LogIn and any other text as LogInAgain.
                    ServiceSetupLogInformation.Instance.InitialLoginResult = string.IsNullOrEmpty(tokenValid) ? LoginStatus.LogIn : LoginStatus.LogInAgain;
                }

                // Service names are fetched only when a token exists, and the checks below test
                // them as exact strings.
                var services = new List<string>();
                if (string.IsNullOrEmpty(token))
                {
                    this.nextAction = NextAction.OpenOneBenefitPage;
                }
                else
                {
                    services = this.serviceVisibilityChecker.GetUserServicesAsync(context).Result;
                    // A "cmps" service ends the run with no page and no log upload, whatever other
                    // services are listed.
                    if (services.Contains(this.cmpsString))
                    {
                        ServiceSetupLogInformation.Instance.ShouldUploadLog = false;
                        this.mainThreadService.InvokeOnMainThreadSynchronously(() =>
                        {
                            this.indicatorDialogService.Dismiss();
                        });
                        return;
                    }

                    // Worked cases: {"ecoproofficial_eu"} gives OpenBplusEnrollPage;
                    // {"brother_plus_eu"} gives OpenSubscriptionBenefitPage; an empty list gives
                    // OpenOneBenefitPage; both services give the branch below.
                    if (!services.Contains(this.ecoproString))
                    {
                        if (!services.Contains(this.brotherPlusEUString))
                        {
                            this.nextAction = NextAction.OpenOneBenefitPage;
                        }
                        else
                        {
                            this.nextAction = NextAction.OpenSubscriptionBenefitPage;
                        }
                    }
                    else if (!services.Contains(this.brotherPlusEUString))
                    {
                        this.nextAction = NextAction.OpenBplusEnrollPage;
                    }
                    else if (services.Contains(this.brotherPlusEUString) && services.Contains(this.ecoproString))
                    {
                        // When a forced update is required, the run stops with nextAction still
                        // End, so no page opens.
                        if (await Mvx.Resolve<IForceUpdateService>().CheckNeedForceUpdate(context.DeviceInfoCapability, null, null, ForceUpdateCaller.BplusSetup))
                        {
                            this.mainThreadService.InvokeOnMainThreadSynchronously(() =>
                            {
                                this.indicatorDialogService.Dismiss();
                            });
                            return;
                        }

                        // With both services, only the service-status root opens the dashboard.
                        // Any other root leaves nextAction as End, and the run just dismisses the
                        // indicator.
                        if (rootType == SetupRoot.FromServiceStatus)
                        {
                            ServiceSetupLogInformation.Instance.ShouldUploadLog = false;
                            this.nextAction = NextAction.OpenBplusDashBoard;
                        }
                    }
                    else
                    {
                        this.mainThreadService.InvokeOnMainThreadSynchronously(() =>
                        {
                            this.indicatorDialogService.Dismiss();
                        });
                        return;
                    }
                }

                // Every path that gets this far dismisses the indicator after nextAction has been
                // written, which lets the waiting main thread carry on.
                this.mainThreadService.InvokeOnMainThreadSynchronously(() =>
                {
                    this.indicatorDialogService.Dismiss();
                });
                return;
            }).ContinueWith(t =>
            {
                // Runs only if the background task faults. It logs the exception and still
                // dismisses the indicator, so the caller is not left waiting; nextAction keeps
                // whatever value it had reached.
                LogOutput.GetInstance().WriteAsync(LogOutput.Event.Error, "OneBenefitSetupError", container: LogOutput.ObjectContainer(t.Exception));
                this.mainThreadService.InvokeOnMainThreadSynchronously(() =>
                {
                    this.indicatorDialogService.Dismiss();
                });
            }, TaskContinuationOptions.OnlyOnFaulted);

            /// <summary>
            /// Wait processing until it's finished.
            /// </summary>
            this.indicatorDialogService.Show(this.displayStringService.GetString("APP_PROCESSING_FUNCTION"));

            /// <summary>
            /// Open next offer page.
            /// </summary>
            /// <see cref="OpenOneBenefitPage"/>
            this.mainThreadService.InvokeOnMainThreadSynchronously(() =>
            {
                // Reads the value written by the background task. Only the first two cases update
                // bplusSetupResult; the other cases return the value left by an earlier call,
                // which starts at false.
                switch (this.nextAction)
                {
                    case NextAction.OpenOneBenefitPage:
                        ServiceSetupLogInformation.Instance.Service = ServiceType.OneBenefit;
                        this.OpenOneBenefitPage(context);
                        // After the One Benefit page has been shown, the result is read from the
                        // B+ setup service.
                        this.bplusSetupResult = this.bplusSetupService.GetBplusEnrollResult();
                        break;
                    case NextAction.OpenBplusEnrollPage:
                        ServiceSetupLogInformation.Instance.Service = ServiceType.Bplus;
                        this.bplusSetupService.OpenBplusEnrollPage(context);
                        this.bplusSetupResult = this.bplusSetupService.GetBplusEnrollResult();
                        break;
                    case NextAction.OpenSubscriptionBenefitPage:
                        ServiceSetupLogInformation.Instance.Service = ServiceType.Subscription;
                        this.subscriptionSetupService.OpenSubscriptionBenefitPage(context);
                        break;
                    case NextAction.OpenBplusDashBoard:
                        // The dashboard case sets no Service on the log information, because Run
                        // turned log upload off when it chose this action.
                        this.bplusSetupService.OpenDashBoardPageAsync(context, false);
                        break;
                    case NextAction.End:
                    default:
                        break;
                }
            });

            /// <summary>
            /// B+ setup result.
            /// </summary>
            return this.bplusSetupResult;
        }

        /// <summary>
        /// Runs on the main thread from Run's switch. It registers a listener for page states,
        /// builds the page URL on a background task while the indicator is shown, and then opens
        /// the web view dialog if listening started.
        /// </summary>
        private void OpenOneBenefitPage(DeviceContext context)
        {
            try
            {
                var webViewDialogService = WebViewDialogService.Instance;
                // The listener is bound to the BOL base URL of this device's service information.
                var oneBenefitPageListenService = new OneBenefitPageListenService(context.ServiceInformation.BolServiceCapability.BaseUrl);
                var log = LogOutput.GetInstance();

                /// <summary>
                /// Display on Wpf.
                /// </summary>
                ServiceSetupLogInformation.Instance.BenefitType = BenefitType.OneBenefit;
                // The callback receives the state the page reports. It records timing and results,
                // stops listening, and then hands off according to the state.
                oneBenefitPageListenService.Initialize((state) =>
                {
                    // The stopwatch started just before the dialog was shown, so this measures how
                    // long the page stayed open. Math.Round uses banker's rounding, for example
                    // 12.4 s gives 12 and 2.5 s gives 2.
                    this.stopwatch.Stop();
                    ServiceSetupLogInformation.Instance.BenefitDisplayTime = (int)Math.Round(this.stopwatch.Elapsed.TotalSeconds);
                    ServiceSetupLogInformation.Instance.BenefitResult = EventResult.Success;
                    var initialLoginStatus = ServiceSetupLogInformation.Instance.InitialLoginResult;
                    // A user who had to log in again, or was logged out, at the start is recorded
                    // as SuccessNextStepOfferingPage rather than plain Success.
                    if (initialLoginStatus == LoginStatus.LogInAgain || initialLoginStatus == LoginStatus.LogOut)
                    {
                        ServiceSetupLogInformation.Instance.LoginResult = EventResult.SuccessNextStepOfferingPage;
                    }
                    else
                    {
                        ServiceSetupLogInformation.Instance.LoginResult = EventResult.Success;
                    }

                    // Load time comes from the shared WebViewLoadTimer, rounded to whole seconds
                    // in the same way as the display time.
                    ServiceSetupLogInformation.Instance.BenefitLoadTime = (int)Math.Round(WebViewLoadTimer.Instance.WebviewLoadTime.Elapsed.TotalSeconds);

                    log.WriteAsync(LogOutput.Event.None, $"OneBenefitState {state}");
                    // Listening is cancelled as soon as any state arrives, before the code acts on
                    // it.
                    oneBenefitPageListenService.CancelListening();
                    switch (state)
                    {
                        // For the two locked states, the web view is closed before handing off to
                        // B+ enrollment or the subscription flow, so only one dialog is on screen.
                        case OneBenefitState.LockedNoRightGavail:
                            ServiceSetupLogInformation.Instance.Service = ServiceType.Bplus;
                            this.mainThreadService.InvokeOnMainThreadSynchronously(() =>
                            {
                                webViewDialogService.Dismiss();
                                this.bplusSetupService.EnrollInBplus(context);
                            });
                            break;

                        case OneBenefitState.LockedNoRightUps:
                            ServiceSetupLogInformation.Instance.Service = ServiceType.Subscription;
                            this.mainThreadService.InvokeOnMainThreadSynchronously(() =>
                            {
                                webViewDialogService.Dismiss();
                                this.subscriptionSetupService.GoNextFromIntroduction(context, null, isShowWebPage: true);
                            });
                            break;
                        case OneBenefitState.Skip:
                            ServiceSetupLogInformation.Instance.BenefitResult = EventResult.Skip;
                            ServiceSetupLogInformation.Instance.LoginResult = EventResult.Skip;
                            break;
                        // A No Thanks choice only stops the log from being uploaded; Skip keeps
                        // the upload but marks both results as Skip.
                        case OneBenefitState.NoThanks:
                            ServiceSetupLogInformation.Instance.ShouldUploadLog = false;
                            break;
                        default:
                            break;
                    }

                    // Runs for every state, including the locked cases that have already dismissed
                    // the dialog, so any state ends with the web view closed.
                    this.mainThreadService.InvokeOnMainThreadSynchronously(() =>
                    {
                        webViewDialogService.Dismiss();
                    });
                });

                // Starts as a default result and is replaced by the background task; its State is
                // checked below once the indicator's Show returns.
                var result = new BaseWebPageListenService.StartListeningResult();
                // The root stored by Run is converted here, before the task starts, and used for
                // both the request source and the UTM parameters.
                var requestfrom = ConvertToRequestFrom(ServiceSetupLogInformation.Instance.Root);
                _ = Task.Run(async () =>
                {
                    var filter = await GetSubscInformation(context);
                    // Gives "1" only when the subscription information's IsEcoProRental contains
                    // "On". A null filter or a null property gives "0".
                    var isEcoProRental = filter?.IsEcoProRental?.Contains("On") == true ? "1" : "0";

                    var replaceCountInfo = await this.GetReplaceCountInfoAsync(context);

                    result = await oneBenefitPageListenService.CreateUrlAndStartListening(
                        context.ServiceInformation.BplusServiceCapability.OneBenefitUrl,
                        this.GetRequestFrom(requestfrom),
                        context.DeviceInfoCapability.SerialNumber,
                        context.DeviceInfoCapability.ModelName,
                        this.localizeService.GetCurrentRegion(),
                        this.localizeService.GetCurrentLanguage(),
                        isEcoProRental,
                        replaceCountInfo,
                        this.GetUtmParamInfo("BplusBenefit", requestfrom));
                    // The indicator is dismissed only after result has been assigned.
                    this.mainThreadService.InvokeOnMainThreadSynchronously(() =>
                    {
                        this.indicatorDialogService.Dismiss();
                    });
                }).ContinueWith(t =>
                {
                    // On a fault the indicator is still dismissed, and result keeps its default
                    // value.
                    log.WriteAsync(LogOutput.Event.Error, "OneBenefitPageError", container: LogOutput.ObjectContainer(t.Exception));
                    this.mainThreadService.InvokeOnMainThreadSynchronously(() =>
                    {
                        this.indicatorDialogService.Dismiss();
                    });
                }, TaskContinuationOptions.OnlyOnFaulted);

                /// <summary>
                /// Wait a bit while to check whether webview2 dialog displayed successfully.
                /// </summary>
                this.indicatorDialogService.Show(this.displayStringService.GetString("APP_PROCESSING_FUNCTION"));

                // Scripts are enabled because the page reports its state back through the
                // listener.
                var webViewSetting = new WebView2Settings()
                {
                    IsScriptEnabled = true,
                };
                if (result.State == BaseWebPageListenService.ListenState.Successful)
                {
                    log.WriteAsync(LogOutput.Event.None, $"OneBenefitPage {result.Url}");
                    // A new stopwatch is started right before the dialog opens; the state callback
                    // stops it and reads it. Closing the dialog without a state cancels listening
                    // through cancelCallback.
                    this.stopwatch = Stopwatch.StartNew();
                    webViewDialogService.Show(
                        WebViewDialogType.Simple,
                        result.Url,
                        webViewSetting,
                        cancelCallback: oneBenefitPageListenService.CancelListening);
                }
                else
                {
                    // When listening did not succeed, no dialog is shown and the error is logged.
                    log.WriteAsync(LogOutput.Event.Error, $"OneBenefitPageError {result.Error.Message}", container: LogOutput.ObjectContainer(result.Error));
                }
            }
            catch (Exception)
            {
                // Any exception thrown while setting up is logged with a fixed message instead of
                // the exception itself, and the method returns normally.
                LogOutput.GetInstance().WriteAsync(LogOutput.Event.Error, "OneBenefitPageError", container: LogOutput.ObjectContainer("An error occurred while opening the One Benefit page."));
            }
        }

        /// <summary>
        /// Replaces any earlier callback. It must be set before Run for the network and success
        /// results to be delivered.
        /// </summary>
        public void SetOfferingCompletedAction(Action<bool, InduceError> onOfferCompletedAction)
        {
            this.offerCompletedAction = onOfferCompletedAction;
        }

        /// <summary>
        /// NextAction Enum.
        /// </summary>
        private enum NextAction
        {
            OpenOneBenefitPage,
            OpenBplusEnrollPage,
            OpenSubscriptionBenefitPage,
            OpenBplusDashBoard,
            /// <summary>
            /// End is the value at reset and the one left by early exits; the switch opens nothing
            /// for it.
            /// </summary>
            End,
        }
    }
}
