/*
 * Enrolls a device in a plus subscription service through network, token and service-list checks,
 * firmware checks and a chain of web-view pages. Run does its checks in a background task and
 * opens the benefit page only while setup is still marked as required. The benefit page's callback
 * leads to EnrollInBplus, which checks BOC/BOL linkage and then opens the API consent page; that
 * page's callback shows the result window. The paths share the setupResult flag and the
 * ServiceSetupLogInformation singleton, which each step fills with results and timings. Each
 * background task dismisses the processing indicator on the main thread, and the caller shows that
 * indicator right after starting the task.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using BolService.BOL;
using BolService.BOL.API;
using BolService.BOL.Exceptions;
using BolService.BOL.WebCallback;
using Elravo.Common.Error;
using Elravo.Common.Log;
using Elravo.UI.Core.Log;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ValueObjects;
using Elravo.UI.Core.ViewModels;
using Elravo.UI.Wpf.Views;
using MvvmCross.Platform;

namespace Elravo.UI.Wpf.Services
{
    public class BplusSetupService : ServiceSetupBase, IBplusSetupService
    {
        /// <summary>
        /// Starts true. Cleared when there is no network, or when the account's service list holds
        /// cmps or a plus entry; Run reads it to decide whether to open the benefit page.
        /// </summary>
        private bool isSetupRequired = true;
        /// <summary>
        /// Set true by several completion paths: an existing plus service, a linked agreement,
        /// don't-show-again, only-linkage mode, and closing of the result window. Returned by Run
        /// and GetBplusEnrollResult.
        /// </summary>
        protected bool setupResult = false;
        /// <summary>
        /// Stored by SetOfferingCompletedAction. Run calls it once per run: with (false, NoNetwork)
        /// when offline, or with (true, None) before any token check.
        /// </summary>
        private Action<bool, InduceError> offerCompletedAction;

        /// <summary>
        /// The checks run in a background task that is not awaited. The indicator is shown and
        /// isSetupRequired is read straight after the task starts, so the return value is
        /// setupResult as it stands when that code (or OpenBplusEnrollPage) returns.
        /// </summary>
        public bool Run(DeviceContext context, SetupRoot rootType = SetupRoot.APP)
        {
            Task.Run(async () =>
            {
                if (!Mvx.Resolve<IInternetService>().IsInternetAvailable())
                {
                    // The offline branch turns off log upload and cleared isSetupRequired on the
                    // main thread before the callback fires. The error dialog is skipped when the
                    // root is TOP.
                    mainThreadService.InvokeOnMainThreadSynchronously(() =>
                    {
                        ServiceSetupLogInformation.Instance.ShouldUploadLog = false;
                        isSetupRequired = false;

                        indicatorDialogService.Dismiss();

                        //Display message dialog
                        if (rootType != SetupRoot.TOP)
                        {
                            new ErrorDialogManager().ShowError(
                                displayStringService.GetString("error_bs01_no_network_title"),
                                displayStringService.GetString("error_bs01_no_network_message"));
                        }
                    });
                    // Runs on the background thread after the synchronous main-thread block has
                    // finished, then the task ends without touching the setup log.
                    offerCompletedAction?.Invoke(false, InduceError.NoNetwork);
                    return;
                }

                offerCompletedAction?.Invoke(true, InduceError.None);
                // The log is reset before this run's values are recorded. Root is read again later
                // by ConvertToRequestFrom in each page method, so it must be set here first.
                ServiceSetupLogInformation.Instance.Clear();
                ServiceSetupLogInformation.Instance.Service = ServiceType.DOES;
                ServiceSetupLogInformation.Instance.Root = rootType;
                // Holds the token string itself; null or empty is logged as NO_DEVICE_TOKEN and
                // the validity check is skipped.
                var hasToken = await serviceVisibilityChecker.GetBolAccountToken();
                if (string.IsNullOrEmpty(hasToken))
                {
                    ServiceSetupLogInformation.Instance.InitialLoginResult = LoginStatus.NO_DEVICE_TOKEN;
                }
                else
                {
                    // An empty result string means the token is valid; any other text logs
                    // TOKEN_INVALID.
                    var checkResult = await serviceVisibilityChecker.CheckTokenValidAsync();
                    ServiceSetupLogInformation.Instance.InitialLoginResult =
                        string.IsNullOrEmpty(checkResult)
                            ? LoginStatus.TOKEN_VALID
                            : LoginStatus.TOKEN_INVALID;
                }

                // Without a token the list stays empty, so neither check below matches and
                // isSetupRequired keeps its value.
                var serviceList = new System.Collections.Generic.List<string>();
                if (!string.IsNullOrEmpty(hasToken))
                {
                    // .Result blocks the background thread, not the UI thread, until the list
                    // arrives.
                    serviceList = serviceVisibilityChecker.GetUserServicesAsync(context).Result;
                    // A cmps entry ends the run with no setup, no log upload and setupResult
                    // unchanged.
                    if (serviceList.Contains("cmps"))
                    {
                        isSetupRequired = false;

                        ServiceSetupLogInformation.Instance.ShouldUploadLog = false;

                        mainThreadService.InvokeOnMainThreadSynchronously(() =>
                        {
                            indicatorDialogService.Dismiss();
                        });
                        return;
                    }
                    
                    // Any one of the three regional plus entries means the account is already
                    // enrolled, so this branch goes to the portal redirect instead of the benefit
                    // page.
                    if (serviceList.Contains("brother_plus_us") ||
                        serviceList.Contains("brother_plus_eu") ||
                        serviceList.Contains("brother_plus_ca"))
                    {
                        ServiceSetupLogInformation.Instance.ShouldUploadLog = false;

                        isSetupRequired = false;

                        // Check firmware update required
                        if (await Mvx.Resolve<IForceUpdateService>().CheckNeedForceUpdate(context.DeviceInfoCapability,
                            null, null, ForceUpdateCaller.B_Plus, true))
                        {
                            // When a forced update is needed, the run stops here with setupResult
                            // still false.
                            mainThreadService.InvokeOnMainThreadSynchronously(() =>
                            {
                                indicatorDialogService.Dismiss();
                            });
                            return;
                        }
                        else if (rootType != SetupRoot.TOP)
                        {
                            // A TOP root skips both the supply firmware dialog and the redirect
                            // page, but still reaches setupResult = true.
                            if (await SupplyServiceFirmwareVersionCompatibleChecker.ShouldUpdateFirmware(
                                    localizeService,
                                    context.DeviceInfoCapability))
                            {
                                // If the user declines the update dialog, the run stops without
                                // the redirect and leaves setupResult false.
                                var updateFirmRequireDialogResult = await ShowFirmUpdateRequiredDialog(context);
                                if (!updateFirmRequireDialogResult)
                                {
                                    mainThreadService.InvokeOnMainThreadSynchronously(() =>
                                    {
                                        indicatorDialogService.Dismiss();
                                    });
                                    return;
                                }
                            }

                            await OpenRedirectPageAsync(context);
                        }

                        setupResult = true;
                    }
                }

                // Final dismissal for the paths that do not return early.
                mainThreadService.InvokeOnMainThreadSynchronously(() =>
                {
                    indicatorDialogService.Dismiss();
                });
            });

            // show indicator
            indicatorDialogService.Show(displayStringService.GetString("APP_PROCESSING_FUNCTION"));

            if (isSetupRequired)
            {
                OpenBplusEnrollPage(context);
            }

            return setupResult;
        }

        /// <summary>
        /// Builds a listener for the benefit page and registers its state callback. A background
        /// task creates the URL; the web-view window opens only if the listener reports Listening.
        /// </summary>
        public void OpenBplusEnrollPage(DeviceContext context)
        {
            var service = WebViewDialogService.Instance;
            var bpulsEnrollService = new BpulsEnrollPageService(context.ServiceInformation.BolServiceCapability.BaseUrl);
            var log = LogOutput.GetInstance();

            // Initialize service
            bpulsEnrollService.Initialize(state =>
            {
                // log
                stopwatch.Stop();

                // Seconds since the page was shown, rounded with Math.Round's default banker's
                // rounding: 2.6 s records 3, 2.5 s records 2.
                ServiceSetupLogInformation.Instance.BenefitDisplayTime =
                    (int)Math.Round(stopwatch.Elapsed.TotalSeconds);

                // Starts as FAIL; only the AGREE_BOCLINK_BPLUSBENEFIT case below changes it to
                // SUCCESS.
                ServiceSetupLogInformation.Instance.BenefitResult = EventResult.FAIL;

                var initialLoginResult = ServiceSetupLogInformation.Instance.InitialLoginResult;
                // TOKEN_INVALID or NO_ACCOUNT_TOKEN log LEGACY_DONE. Every other value logs FAIL,
                // including the NO_DEVICE_TOKEN that Run records.
                if (initialLoginResult == LoginStatus.TOKEN_INVALID ||
                    initialLoginResult == LoginStatus.NO_ACCOUNT_TOKEN)
                {
                    ServiceSetupLogInformation.Instance.LoginResult = EventResult.LEGACY_DONE;
                }
                else
                {
                    ServiceSetupLogInformation.Instance.LoginResult = EventResult.FAIL;
                }

                // Taken from the shared web-view load timer, not from this class's stopwatch.
                ServiceSetupLogInformation.Instance.BenefitLoadTime =
                    (int)Math.Round(WebViewLoadTimer.Instance.WebviewLoadTime.Elapsed.TotalSeconds);
                // WriteAsync is not awaited, so the state handling below goes on without waiting
                // for the write.
                log.WriteAsync(LogOutput.Event.DEBUG, $"BplusEnrollState {state}");

                // Listening is cancelled before the state is acted on, so no later page event is
                // handled after this one.
                bpulsEnrollService.CancelListening();
                switch (state)
                {
                    // Agreement closes the window and continues with the full enrollment on the
                    // main thread.
                    case BplusEnrollState.AGREE_BPLUSBENEFIT:
                        mainThreadService.InvokeOnMainThreadSynchronously(() =>
                        {
                            service.Dismiss();
                            EnrollInBplus(context);
                        });
                        break;
                    // The account is already linked, so benefit and login are logged as SUCCESS
                    // with no further page.
                    case BplusEnrollState.AGREE_BOCLINK_BPLUSBENEFIT:
                        ServiceSetupLogInformation.Instance.BenefitResult = EventResult.SUCCESS;
                        ServiceSetupLogInformation.Instance.LoginResult = EventResult.SUCCESS;
                        setupResult = true;
                        break;
                    // Marks setup as done but turns off the log upload.
                    case BplusEnrollState.AGREE_DONT_SHOW_BPLUSBENEFIT_AGAIN:
                        ServiceSetupLogInformation.Instance.ShouldUploadLog = false;
                        setupResult = true;
                        break;
                    // Sets onlyBocBol, so EnrollInBplus and FinishLinkBocBolAsync stop after the
                    // linkage step instead of opening the API page.
                    case BplusEnrollState.NO_BPLUSBENEFIT:
                        mainThreadService.InvokeOnMainThreadSynchronously(() =>
                        {
                            service.Dismiss();
                            onlyBocBol = true;
                            EnrollInBplus(context);
                        });
                        break;
                }

                // Runs for every state. The two cases that continue the flow have already
                // dismissed the window.
                mainThreadService.InvokeOnMainThreadSynchronously(() =>
                {
                    service.Dismiss();
                });
            });

            // Replaced by the background task below. The check at the Listening test reads
            // whatever value this variable holds at that moment.
            var result = new BaseWebPageListenService.StartListeningResult();
            // Derived from the Root recorded by Run; it feeds both the request source and the UTM
            // parameters.
            var requestfrom = ConvertToRequestFrom(ServiceSetupLogInformation.Instance.Root);

            // Start and get the URL
            Task.Run(async () =>
            {
                result = await bpulsEnrollService.CreateUrlAndStartListening(
                    context.ServiceInformation.BplusServiceCapability.BenefitUrl,
                    GetRequestFrom(requestfrom),
                    context.DeviceInfoCapability.SerialNumber,
                    context.DeviceInfoCapability.ModelName,
                    localizeService.GetCurrentRegion(),
                    localizeService.GetCurrentLanguage(),
                    await GetReplaceCountInfoAsync(context),
                    GetUtmParamInfo("BplusBenefit", requestfrom));

                mainThreadService.InvokeOnMainThreadSynchronously(() =>
                {
                    indicatorDialogService.Dismiss();
                });
            });
            
            // Show indicator
            indicatorDialogService.Show(displayStringService.GetString("APP_PROCESSING_FUNCTION"));

            var options = new WebView2Settings
            {
                IsScriptEnabled = true
            };

            // If the listener is not Listening, the error is logged with code 8u and no window
            // opens.
            if (result.State == BaseWebPageListenService.ListenState.Listening)
            {
                log.WriteAsync(LogOutput.Event.DEBUG, $"BplusEnrollPage {result.Url}");
                // Restarted here and stopped in the state callback, which gives
                // BenefitDisplayTime.
                stopwatch = Stopwatch.StartNew();
                // Closing the window stops the listener, so no state callback follows.
                service.Show(WebViewDialogType.WINDOW_MODEL, result.Url, options, cancelCallback: () =>
                {
                    bpulsEnrollService.CancelListening();
                });
            }
            else
            {
                log.WriteAsync(LogOutput.Event.DEVICE_ERROR, $"BplusEnrollPageError {result.Error.Message}",
                    8u, null,
                    LogOutput.ObjectContainer(result.Error));
            }
        }

        /// <summary>
        /// Runs the firmware checks, the linkage check and the service-list fetch in a background
        /// task. It then either shows the cmps notice, finishes or opens the API page when linked,
        /// or shows the linkage view.
        /// </summary>
        public void EnrollInBplus(DeviceContext context)
        {
            var res = false;

            // Starts true so the exit check below passes unless the firmware dialog was declined.
            bool firmUpdateResult = true;
            bool needForceUpdate = false;
            // Stays empty unless the background task reaches the fetch, in which case the cmps
            // check below finds nothing.
            var serviceList = new System.Collections.Generic.List<string>();

            Task.Run(async () =>
            {
                //firmware check
                needForceUpdate = await Mvx.Resolve<IForceUpdateService>().CheckNeedForceUpdate(context.DeviceInfoCapability,
                    null, null, ForceUpdateCaller.B_Plus, true);
                if (needForceUpdate)
                {
                    mainThreadService.InvokeOnMainThreadSynchronously(() =>
                    {
                        indicatorDialogService.Dismiss();
                    });
                    return;
                }

                // SC-21-0069: Supply Service Firmware check
                if (await SupplyServiceFirmwareVersionCompatibleChecker.ShouldUpdateFirmware(localizeService, context.DeviceInfoCapability))
                {
                    firmUpdateResult = await ShowFirmUpdateRequiredDialog(context);

                    if (!firmUpdateResult)
                    {
                        mainThreadService.InvokeOnMainThreadSynchronously(() =>
                           {
                               indicatorDialogService.Dismiss();
                           });
                        return;
                    }
                }

                // API Service Connect, check BOC/BOL linkage
                res = await serviceVisibilityChecker.CheckBocBolLink(context);
                // The service list is fetched again after the linkage check, not reused from Run.
                serviceList = await serviceVisibilityChecker.GetUserServicesAsync(context);
                mainThreadService.InvokeOnMainThreadSynchronously(() =>
                {
                    indicatorDialogService.Dismiss();
                });
            });

            // show indicator
            indicatorDialogService.Show(displayStringService.GetString("APP_PROCESSING_FUNCTION"));

            // A forced update, or a declined firmware dialog, ends enrollment with setupResult
            // unchanged.
            if (!(firmUpdateResult == true) || needForceUpdate)
                return;

            // A cmps entry blocks subscribing: the user gets a one-button information dialog and
            // the flow ends.
            if (serviceList.Contains("cmps"))
            {
                mainThreadService.InvokeOnMainThreadSynchronously(() =>
                {
                    var drType = new MessageDialogButton
                    {
                        Title = displayStringService.GetString("APP_OK_FUNCTION")
                    };

                    var dList = new System.Collections.Generic.List<MessageDialogButton> { drType };

                    messageDialogService.Show(this, MessageDialogType.INFORMATION,
                        displayStringService.GetString("APP_CANNOTSUBSCRIBE_ERROR_TITLE"),
                        displayStringService.GetString("APP_CANNOTCMPS_ERROR_MESSAGE"),
                        dList);

                });
                return;
            }

            // BOC/BOL linkage checking result
            if (res)
            {
                // An existing linkage is logged as LEGACY_DONE for approval, BOC registration and
                // BOL linking.
                ServiceSetupLogInformation.Instance.ApprovalResult = EventResult.LEGACY_DONE;
                ServiceSetupLogInformation.Instance.BocRegistResult = EventResult.LEGACY_DONE;
                ServiceSetupLogInformation.Instance.BolLinkResult = EventResult.LEGACY_DONE;

                // In only-linkage mode the flow ends here as a success, without the API consent
                // page.
                if (onlyBocBol)
                {
                    setupResult = true;
                    return;
                }

                OpenCallBplusApiPage(context);
            }
            else
            {
                // Shows viewmodel to request visiting webview
                ShowBocBolLinkView(context, null);
            }
        }

        /// <summary>
        /// Ends the linkage step the same way as the linked branch of EnrollInBplus: only-linkage
        /// mode sets success, and otherwise the API page opens on the main thread.
        /// </summary>
        protected override void FinishLinkBocBolAsync(DeviceContext context)
        {
            if (onlyBocBol)
            {
                setupResult = true;
                return;
            }

            mainThreadService.InvokeOnMainThreadSynchronously(() =>
            {
                OpenCallBplusApiPage(context);
            });
        }

        /// <summary>
        /// Follows the same pattern as OpenBplusEnrollPage, but against the enroll URL without
        /// model name or replace-count data. Its callback leads to the result window.
        /// </summary>
        private void OpenCallBplusApiPage(DeviceContext context)
        {
            var service = WebViewDialogService.Instance;
            var bpssApiService = new CallingBpssApiPageListenService(context.ServiceInformation.BolServiceCapability.BaseUrl);
            var log = LogOutput.GetInstance();

            // Initialize service
            bpssApiService.Initialize(state =>
            {
                // log
                stopwatch.Stop();
                // Uses the same rounding as BenefitDisplayTime, measured from when this page was
                // shown.
                ServiceSetupLogInformation.Instance.BpssApiDisplayTime =
                    (int)Math.Round(stopwatch.Elapsed.TotalSeconds);
                log.WriteAsync(LogOutput.Event.DEBUG, $"BpssApiState {state}");

                // All state handling runs on the main thread: stop listening, close the window,
                // then branch.
                mainThreadService.InvokeOnMainThreadSynchronously(() =>
                {
                    bpssApiService.CancelListening();
                    service.Dismiss();
                    switch (state)
                    {
                        case BpssApiState.AGREE_BPSS_API:
                            // Agreement is logged as SUCCESS and refusal as FAIL. The result view
                            // gets true only on agreement.
                            ServiceSetupLogInformation.Instance.BpssApiResult = EventResult.SUCCESS;
                            ShowBPlusEnrollResultView(context, true);
                            // Agreement is also stored in the setting store through the offering
                            // capability, after the result window is closed.
                            var settingService =
                                new ApplicationSettingService(Mvx.Resolve<ISettingStoreToXMLService>());
                            Mvx.Resolve<IOfferingCapability>().UpdateWasAgreeOfferingsBeforeUpdate(settingService,
                                true);
                            break;
                        case BpssApiState.NO_BPSS_API:
                            ServiceSetupLogInformation.Instance.BpssApiResult = EventResult.FAIL;
                            ShowBPlusEnrollResultView(context, false);
                            break;
                        // Any state other than the two named ones is handled like a refusal.
                        default:
                            ServiceSetupLogInformation.Instance.BpssApiResult = EventResult.FAIL;
                            ShowBPlusEnrollResultView(context, false);
                            break;

                    }
                });
            });

            // Same timing rule as in OpenBplusEnrollPage: the Listening check reads whatever value
            // the background task has set by then.
            var result = new BaseWebPageListenService.StartListeningResult();
            var requestfrom = ConvertToRequestFrom(ServiceSetupLogInformation.Instance.Root);

            // Start and get the URL
            Task.Run(async () =>
            {
                result = await bpssApiService.CreateUrlAndStartListening(
                    context.ServiceInformation.BplusServiceCapability.EnrollUrl,
                    GetRequestFrom(requestfrom),
                    context.DeviceInfoCapability.SerialNumber,
                    localizeService.GetCurrentRegion(),
                    localizeService.GetCurrentLanguage(), 
                    GetUtmParamInfo("BpssCallPage", requestfrom));

                mainThreadService.InvokeOnMainThreadSynchronously(() =>
                {
                    indicatorDialogService.Dismiss();
                });
            });
            
            // Show indicator
            indicatorDialogService.Show(displayStringService.GetString("APP_PROCESSING_FUNCTION"));

            var options = new WebView2Settings
            {
                IsScriptEnabled = true
            };

            // If the listener is not Listening, the error is logged with code 8u and no window
            // opens.
            if (result.State == BaseWebPageListenService.ListenState.Listening)
            {
                log.WriteAsync(LogOutput.Event.DEBUG, $"BpssApiPage {result.Url}");
                // Restarted here and stopped in this page's callback for BpssApiDisplayTime.
                stopwatch = Stopwatch.StartNew();
                service.Show(WebViewDialogType.WINDOW_MODEL, result.Url, options, cancelCallback: () =>
                {
                    bpssApiService.CancelListening();
                });
            }
            else
            {
                log.WriteAsync(LogOutput.Event.DEVICE_ERROR, $"BpssApiPageError {result.Error.Message}",
                    8u, null,
                    LogOutput.ObjectContainer(result.Error));
            }
        }

        /// <summary>
        /// Shows the result window as a modal dialog and marks setup as done once it closes,
        /// whether or not the user agreed.
        /// </summary>
        private void ShowBPlusEnrollResultView(DeviceContext context, bool result)
        {

            mainThreadService.InvokeOnMainThreadSynchronously(() =>
            {
                // The owner is the active window, or null when no window is active. CenterOwner
                // then places the dialog over that window.
                var view = new BplusEnrollResultView()
                {
                    Owner = System.Windows.Application.Current.Windows.OfType<System.Windows.Window>()
                        .SingleOrDefault(w => w.IsActive),
                    ShowInTaskbar = false,
                    WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner,
                    DataContext = new BplusEnrollResultViewModel(result)
                };

                view.ShowDialog();
            });
            // Set after ShowDialog returns, so setupResult becomes true even when result is false.
            setupResult = true;
        }

        /// <summary>
        /// Creates the API service only on first use and asks it for the portal URL for this
        /// device, region and language.
        /// </summary>
        protected override async Task OpenRedirectPageAsync(DeviceContext context, bool skipGuidance = false)
        {
            bolApiService = bolApiService ?? new BolApiService(
                                new ApiCommandService(context.ServiceInformation.BolServiceCapability.BaseUrl),
                                null);

            var root = ServiceSetupLogInformation.Instance.Root;
            var requestfrom = ConvertToRequestFrom(root);

            var log = LogOutput.GetInstance();
            var result = await bolApiService.GetSupplyServicePortalUrl(
                context.ServiceInformation.BplusServiceCapability.RedirectUrl,
                context.DeviceInfoCapability.SerialNumber,
                GetRequestFrom(requestfrom), localizeService.GetCurrentRegion(), localizeService.GetCurrentLanguage(), countryCode: null, GetUtmParamInfo("RedirectPage", requestfrom)
                );
            if (!string.IsNullOrEmpty(result.Value))
            {
                // A non-empty URL is opened with the system's default handler for that URL.
                Process.Start(result.Value);
                log.WriteAsync(LogOutput.Event.DEBUG, $"BplusRedirectPage {result.Value}");
            }
            else if (result.Exception is DeviceException dveException)
            {
                // Only a DeviceException leads to an error-log upload with its code. Other
                // failures are neither opened nor recorded here.
                ServiceSetupLogInformation.UploadErrorLogIfNeeded(
                    context.DeviceInfoCapability,
                    dveException.ErrorCode.ConvertToString()
                );
            }
        }

        /// <summary>
        /// Passes straight to OpenRedirectPageAsync, so the dashboard and the redirect page are the
        /// same portal URL.
        /// </summary>
        public async Task OpenDashBoardPageAsync(DeviceContext context, bool skipGuidance = false)
        {
            await OpenRedirectPageAsync(context, skipGuidance);
        }

        public bool GetBplusEnrollResult()
        {
            // Reads the shared flag without waiting, so background steps that are still running
            // may set it later.
            return setupResult;
        }

        public void SetOfferingCompletedAction(Action<bool, InduceError> onOfferCompletedAction)
        {
            // Replaces any earlier action. Run calls the latest one once per run.
            offerCompletedAction = onOfferCompletedAction;
        }

    }
}
