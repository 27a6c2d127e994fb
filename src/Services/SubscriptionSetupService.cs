/*
 * Runs the subscription-service setup flow for one device. Run checks the network and the WebView2
 * runtime, then decides from subscription state, region and the user's registered services whether
 * to open the portal redirect page directly or show a benefit page first. Accepting a benefit page
 * leads to GoNextFromIntroduction. That method checks the device connection, forced updates and
 * firmware, then routes to sign-in (OpenLoginPage or OpenLoginPageWebView), the account-link view,
 * or OpenRedirectPageAsync. Slow work runs in Task.Run while a processing indicator is shown, and
 * UI calls are marshalled through mainThreadService. Steps write their outcomes into the shared
 * ServiceSetupLogInformation singleton and share stopwatch, isShowWebPage and offerCompletedAction
 * across calls.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows;
using Elravo.Functions.Device;
using BolService.BOL;
using BolService.BOL.API;
using BolService.BOL.Exceptions;
using BolService.BOL.OAuth;
using BolService.BOL.WebCallback;
using BolService.Data;
using BolService.SSS;
using Elravo.Common.Error;
using Elravo.Common.Log;
using Elravo.UI.Core;
using Elravo.UI.Core.Log;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ValueObjects;
using Elravo.UI.Core.ViewModels;
using MvvmCross.Platform;
using Elravo.UI.Wpf.Views;

namespace Elravo.UI.Wpf.Services
{
  /// <summary>
  /// Passes itself as the listener when showing the sign-in progress dialog and the confirm-only
  /// message dialog, which is why it implements both listener interfaces.
  /// </summary>
  public class SubscriptionSetupService : ServiceSetupBase, ISubscriptionSetupService, IProgressDialogListener, IMessageDialogListener
  {
    /// <summary>
    /// Built when the instance is created, so the localize and environment services must already be
    /// registered with Mvx before this class is constructed.
    /// </summary>
    private SupplyURLService supplyURLService = new SupplyURLService(Mvx.Resolve<ILocalizeService>(), Mvx.Resolve<IEnvironmentService>());
    /// <summary>
    /// Written by GoNextFromIntroduction and read by OpenRedirectPageAsync to decide whether the
    /// redirect URL is launched. The value persists between calls. A later Run that goes straight
    /// to the redirect page uses whatever the last GoNextFromIntroduction stored, or true if none
    /// ran.
    /// </summary>
    private bool isShowWebPage = true;
    /// <summary>
    /// Completion callback set through SetOfferingCompletedAction and possibly null, hence the
    /// null-conditional invokes. It receives (false, NetworkError) when there is no internet and
    /// (true, None) once setup proceeds past the checks.
    /// </summary>
    private Action<bool, InduceError> offerCompletedAction;
    /// <summary>
    /// The whole flow runs in a background task. The indicator is shown by the last line of this
    /// method, and each return path inside the task dismisses it on the main thread. rootType
    /// decides whether error dialogs and pages are shown. A non-empty offerId is kept for later
    /// steps.
    /// </summary>
    public void Run(DeviceContext context, SetupRoot rootType = SetupRoot.Unknown, string offerId = "")
    {
      var runTask = Task.Run(
        async () =>
        {
          // Without internet: log upload is switched off, and an error dialog is shown only when
          // the flow did not start from the device root. The caller's callback is then told the
          // offer failed with a network error.
          if (!Mvx.Resolve<IInternetService>().IsInternetAvailable())
          {
            mainThreadService.InvokeOnMainThreadSynchronously(() =>
              {
                ServiceSetupLogInformation.Instance.ShouldUploadLog = false;
                indicatorDialogService.Dismiss();
                if (rootType != SetupRoot.Device)
                {
                  new ErrorDialogManager().ShowError(
                  displayStringService.GetString("error_bs01_no_network_title"),
                  displayStringService.GetString("error_bs01_no_network_message"));
                }
            });
            offerCompletedAction?.Invoke(false, InduceError.NetworkError);
            return;
          }
          // Missing WebView2 runtime ends the flow the same way: no upload and an error dialog for
          // non-device roots. The completion callback is not invoked on this path.
          if (!serviceVisibilityChecker.IsWebView2RutimeInstalled())
          {
            mainThreadService.InvokeOnMainThreadSynchronously(() =>
              {
                ServiceSetupLogInformation.Instance.ShouldUploadLog = false;
                indicatorDialogService.Dismiss();
                if (rootType != SetupRoot.Device)
                {
                  new ErrorDialogManager().ShowError(
                  displayStringService.GetString("error_bs0200_00000000_title"),
                  displayStringService.GetString("error_bs0201_00000010_message"));
                }
              });
            return;
          }
          var isSetupRequired = true;
          var subscrInfo = await GetSubscInformation(context);
          // True only when subscription info exists and its InSubscriptionMode text contains "On".
          // A null result or a null field at any level yields false.
          var isSubscriptionMode = subscrInfo?.InSubscriptionMode?.Contains("On") ?? false;
          serviceVisibilityChecker = Mvx.Resolve<IServiceVisibilityChecker>();
          var loginState = await serviceVisibilityChecker.GetBolAccountToken();
          var country = localizeService.GetCurrentRegion();
          // Regions that pass CheckBPlusCountry(false) decide from the user's registered service
          // ids. All other regions decide from the account link and subscription mode.
          if (serviceVisibilityChecker.CheckBPlusCountry(false))
          {
            var serviceList = serviceVisibilityChecker.GetUserServicesAsync(context).Result;
            // US: one listed id ends the flow silently, with the indicator dismissed and no log
            // upload. Otherwise setup is skipped only if the other id is present. For example, a
            // list holding just "b1official_us" gives isSetupRequired false and leads to the
            // redirect path.
            if (string.Equals(country, "US"))
            {
              if (serviceList.Contains("brsupplies_us"))
              {
                ServiceSetupLogInformation.Instance.ShouldUploadLog = false;
                mainThreadService.InvokeOnMainThreadSynchronously(() =>
                {
                  indicatorDialogService.Dismiss();
                });
                return;
              }
              isSetupRequired = !serviceList.Contains("b1official_us");
            }
            else if (string.Equals(country, "CA"))
            {
              isSetupRequired = !serviceList.Contains("b1official_ca");
            }
            else if (localizeService.IsEuropeanArea())
            {
              if (serviceList.Contains("cmps"))
              {
                ServiceSetupLogInformation.Instance.ShouldUploadLog = false;
                mainThreadService.InvokeOnMainThreadSynchronously(() =>
                {
                  indicatorDialogService.Dismiss();
                });
                return;
              }
              isSetupRequired = !serviceList.Contains("ecoproofficial_eu");
            }
          }
          else
          {
            var bocBolLink = await serviceVisibilityChecker.CheckBocBolLink(context);
            // Setup is skipped only when the account is linked and subscription mode is on. For
            // example, linked with mode off gives true, so a benefit page is shown.
            isSetupRequired = !(bocBolLink && isSubscriptionMode);
          }

          // The log record is reset only here, after the early exits above. Initial login status
          // comes from whether the account token is non-empty.
          ServiceSetupLogInformation.Instance.Clear();
          ServiceSetupLogInformation.Instance.Service = ServiceType.Subscription;
          ServiceSetupLogInformation.Instance.Root = rootType;
          ServiceSetupLogInformation.Instance.InitialLoginResult = !string.IsNullOrEmpty(loginState) ? LoginStatus.InitialLoggedIn : LoginStatus.InitialNotLoggedIn;
          // An empty offerId argument leaves any earlier value untouched.
          if (!string.IsNullOrEmpty(offerId))
          {
            this.offerId = offerId;
          }
          // Setup not needed: logging is off. A required forced update ends the flow. Non-device
          // roots also pass the firmware check and then go straight to the redirect page with
          // skipGuidance true and report success. A device root only dismisses the indicator.
          if (!isSetupRequired)
          {
            ServiceSetupLogInformation.Instance.ShouldUploadLog = false;
            if (await Mvx.Resolve<IForceUpdateService>().CheckNeedForceUpdate(context.DeviceInfoCapability, null, null, ForceUpdateCaller.Subscription))
            {
              mainThreadService.InvokeOnMainThreadSynchronously(() =>
            {
              indicatorDialogService.Dismiss();
            });
              return;
            }

            if (rootType != SetupRoot.Device)
            {
              if (await SupplyServiceFirmwareVersionCompatibleChecker.ShouldUpdateFirmware(localizeService, context.DeviceInfoCapability))
              {
                // A false result from the firmware dialog ends the flow without opening the
                // redirect page. A true result falls through to it.
                if (!await this.ShowFirmUpdateRequiredDialog(context))
                {
                  mainThreadService.InvokeOnMainThreadSynchronously(() =>
                {
                  indicatorDialogService.Dismiss();
                });
                  return;
                }
              }
              await OpenRedirectPageAsync(context, true);
                        offerCompletedAction?.Invoke(true, InduceError.None);
            }
            mainThreadService.InvokeOnMainThreadSynchronously(() =>
            {
              indicatorDialogService.Dismiss();
            });
            return;
          }
          // Setup needed: the callback reports success before any page is shown. The rest runs on
          // the main thread and picks the benefit page to show.
          offerCompletedAction?.Invoke(true, InduceError.None);
          mainThreadService.InvokeOnMainThreadSynchronously(() =>
          {
            indicatorDialogService.Dismiss();
            if (serviceVisibilityChecker.CheckBPlusCountry(false))
            {
              if (String.Equals(country, "US") || String.Equals(country, "CA"))
              {
                // In US or CA, a device-root start with a new benefit page available opens that
                // page and returns. This return also skips the log upload below.
                if (rootType == SetupRoot.Device && context.ServiceInformation.SubscriptionServiceCapability.HasNewBenefitPage)
                {
                  OpenNewBenefitPage(context);
                  return;
                }
              }
              // Other B-plus cases prefer the subscription benefit page when the capability says
              // it exists. Otherwise they use the plain benefit page, as non-B-plus regions always
              // do.
              if (context.ServiceInformation.SubscriptionServiceCapability.HasSubscriptionBenefitPage)
              {
                OpenSubscriptionBenefitPage(context);
              }
              else
              {
                OpenBenefitPage(context, isSubscriptionMode);
              }
            }
            else
            {
              OpenBenefitPage(context, isSubscriptionMode);
            }
            // The setup log is uploaded here only for Unknown and Help roots.
            if (rootType == SetupRoot.Unknown || rootType == SetupRoot.Help)
            {
              ServiceSetupLogInformation.Instance.UploadSetupLogIfNeeded(context.DeviceInfoCapability);
            }
          });
        });
      indicatorDialogService.Show(displayStringService.GetString("APP_PROCESSING_FUNCTION"));
    }

    /// <summary>
    /// LoginResult starts as Cancel, so closing sign-in without approval is logged as cancelled.
    /// The callback handles only Approved specially. It records the display time, then, if a token
    /// exists, either opens the redirect page (already linked) or shows the link view. The progress
    /// dialog is dismissed for every callback state.
    /// </summary>
    private void OpenLoginPage(DeviceContext context, Action introductionDismiss)
    {
      ServiceSetupLogInformation.Instance.LoginResult = EventResult.Cancel;
      // Created on first use and reused on later calls, so each call re-initializes the same
      // instance with a new callback.
      bolLoginService = bolLoginService ?? new BolLoginService();
      bolLoginService.Initialize(
            (state) =>
            {
              if (state == OAuthState.Approved)
              {
                stopwatch.Stop();
                // Display time is logged as whole seconds, rounded; 12.6 s becomes 13.
                ServiceSetupLogInformation.Instance.LoginDisplayTime = (int)Math.Round(stopwatch.Elapsed.TotalSeconds);
                ServiceSetupLogInformation.Instance.LoginResult = EventResult.Success;
                if (!string.IsNullOrEmpty(serviceVisibilityChecker.GetBolAccountToken().Result))
                {
                  // When already linked, the approval, registration and link steps are logged as
                  // already completed. The redirect page is then opened in a background task, and
                  // introductionDismiss runs on the main thread after the page request finishes.
                  if (serviceVisibilityChecker.CheckBocBolLink(context).Result)
                  {
                    ServiceSetupLogInformation.Instance.ApprovalResult = EventResult.AlreadyCompleted;
                    ServiceSetupLogInformation.Instance.BocRegistResult = EventResult.AlreadyCompleted;
                    ServiceSetupLogInformation.Instance.BolLinkResult = EventResult.AlreadyCompleted;
                    ServiceSetupLogInformation.Instance.OpenRedirectPageResult = EventResult.Success;
                    var task = Task.Run(async () =>
                    {
                      await OpenRedirectPageAsync(context, false);
                      mainThreadService.InvokeOnMainThreadSynchronously(() =>
                      {
                        introductionDismiss?.Invoke();
                      });

                    });
                  }
                  else
                  {
                    mainThreadService.InvokeOnMainThreadSynchronously(() =>
                    {
                      progressDialogService.Dismiss();
                      ShowBocBolLinkView(context, introductionDismiss);
                    });
                  }
                }
              }
              mainThreadService.InvokeOnMainThreadSynchronously(() =>
                {
                  progressDialogService.Dismiss();
                });
            });
      // The sign-in page receives the login URL, serial number, redirect HTML, region, language
      // and UTM data tagged "LoginPage". The stopwatch starts after the page is opened, and the
      // progress dialog offers cancel and sign-in actions.
      var requestFrom = ConvertToRequestFrom(ServiceSetupLogInformation.Instance.Root);
      bolLoginService.OpenBolLoginPage(context.ServiceInformation.BolServiceCapability.LoginUrl, context.DeviceInfoCapability.SerialNumber, Mvx.Resolve<IBolRedirectHtmlService>().GetRedirectHtml(), localizeService.GetCurrentRegion(), localizeService.GetCurrentLanguage(), GetUtmParamInfo("LoginPage", requestFrom));
      stopwatch = Stopwatch.StartNew();
      progressDialogService.Show(this, displayStringService.GetString("APP_SIGN_IN"),
        displayStringService.GetString("APP_CANCEL_FUNCTION"),
        displayStringService.GetString("APP_SIGNIN_FUNCTION"),
        "", true, "", "", "");
    }

    /// <summary>
    /// Being async void, callers continue without waiting for it. The web-view sign-in runs on the
    /// main thread and records display time and result. After a successful sign-in, the account
    /// link is checked while the indicator is shown. A linked account goes to the redirect page and
    /// an unlinked one to the link view. A failed or cancelled sign-in does nothing more.
    /// </summary>
    private async void OpenLoginPageWebView(DeviceContext context)
    {
      var service = Mvx.Resolve<IBolAuthService>();
      var rootType = ServiceSetupLogInformation.Instance.Root;
      bool result = false;
      var loginDone = new TaskCompletionSource<bool>();
      // The lambda is async, so this synchronous invoke may return at the first await. The
      // method therefore waits on loginDone before testing result below.
      mainThreadService.InvokeOnMainThreadSynchronously(async () =>
      {
        stopwatch = Stopwatch.StartNew(); ;
        result = await service.OpenBolLoginPageAsync(ConvertToRequestFrom(rootType), context, false);
        stopwatch.Stop();
        ServiceSetupLogInformation.Instance.LoginDisplayTime = (int)Math.Round(stopwatch.Elapsed.TotalSeconds);
        // A false result from the login page is logged as Cancel, not as a failure.
        ServiceSetupLogInformation.Instance.LoginResult = result ? EventResult.Success : EventResult.Cancel;
        loginDone.SetResult(result);
      });
      await loginDone.Task;
      if (result)
      {
        var bocBolLink = false;
        // bocBolLink is assigned by this task before it dismisses the indicator, and Show blocks
        // until then, so the check below reads its final value.
        Task.Run(async () =>
        {
          bocBolLink = await serviceVisibilityChecker.CheckBocBolLink(context);
          mainThreadService.InvokeOnMainThreadSynchronously(() =>
          {
            indicatorDialogService.Dismiss();
          });
        });
        indicatorDialogService.Show(displayStringService.GetString("APP_PROCESSING_FUNCTION"));
        if (bocBolLink)
        {
          ServiceSetupLogInformation.Instance.ApprovalResult = EventResult.AlreadyCompleted;
          ServiceSetupLogInformation.Instance.BocRegistResult = EventResult.AlreadyCompleted;
          ServiceSetupLogInformation.Instance.BolLinkResult = EventResult.AlreadyCompleted;
          ServiceSetupLogInformation.Instance.OpenRedirectPageResult = EventResult.Success;
          Task.Run(async () =>
          {
            // Not awaited, so this method returns while the redirect request is still running.
            await OpenRedirectPageAsync(context, false);
          });
        }
        else
        {
          ShowBocBolLinkView(context, null);
        }
      }
    }

    /// <summary>
    /// Shows the HTML benefit page in a dialog. BenefitResult starts as Cancel, so "maybe later" or
    /// closing the window leaves it cancelled. Only the accept button records success and continues
    /// setup through GoNextFromIntroduction with pages shown.
    /// </summary>
    private void OpenBenefitPage(DeviceContext context, bool isSubscriptionMode)
    {
      var service = WebViewDialogService.Instance;
      var benefitPageURL = GetBenefitPageURL(context);
      ServiceSetupLogInformation.Instance.BenefitResult = EventResult.Cancel;
      WebView2Settings webView2Settings = new WebView2Settings()
      {
        IsScriptEnabled = true
      };
      WebViewDialogButton cancelButton = new WebViewDialogButton()
      {
        ShouldShow = true,
        Title = displayStringService.GetString("APP_MAYBE_LATER_FUNCTION"),
        PressedAction = () =>
        {
          service.Dismiss();
        }
      };
      WebViewDialogButton acceptButton = new WebViewDialogButton()
      {
        ShouldShow = true,
        Title = isSubscriptionMode ? displayStringService.GetString("APP_LOG_IN_FUNCTION") : displayStringService.GetString("APP_TRY_IT_NOW_FUNCTION"),
        PressedAction = () =>
        {
          ServiceSetupLogInformation.Instance.BenefitResult = EventResult.Success;
          service.Dismiss();
          GoNextFromIntroduction(context, null, true);
        }
      };
      // Runs before the dialog window is disposed. It marks the introduction as shown on the
      // device context and persists the context through the device manager, wrapped into an Action
      // by the guard helper.
      var onBeforeDisposedAction = ElravoMvxCommandExceptionGuard.Wrap(async () =>
      {
        context.IsServiceIntroductionShow = true;
        await ApplicationService.Instance.DeviceManager.UpdateDeviceContextAsync(context).ConfigureAwait(false);
      });
      // Called when the dialog finishes. It stops the stopwatch started just before Show and logs
      // the display time in rounded seconds.
      Action actionAfterFinish = new Action(() =>
      {
        stopwatch.Stop();
        ServiceSetupLogInformation.Instance.BenefitDisplayTime = (int)Math.Round(stopwatch.Elapsed.TotalSeconds);
      });
      stopwatch = Stopwatch.StartNew();
      service.Show(WebViewDialogType.LoadHtmlToWebView, benefitPageURL, webView2Settings, true, actionAfterFinish, true, cancelButton, acceptButton, modelNameObject: context.DeviceInfoCapability.ModelName, onBeforeWindowDisposedAction: onBeforeDisposedAction);
    }

    /// <summary>
    /// Shows the CMS benefit page through a listener on the BOL base URL, which reports the user's
    /// choice in its callback. Each state stops the timer, logs the state, cancels listening and
    /// dismisses the dialog. The page is shown only if the listener starts successfully.
    /// </summary>
    private void OpenNewBenefitPage(DeviceContext context)
    {
      var log = LogOutput.GetInstance();
      var service = WebViewDialogService.Instance;
      ServiceSetupLogInformation.Instance.BenefitType = BenefitType.Cms;
      var supplyBenefitService = new SupplyBenefitPageListenService(context.ServiceInformation.BolServiceCapability.BaseUrl);
      supplyBenefitService.Initialize(
            (state) =>
            {
              stopwatch.Stop();
              ServiceSetupLogInformation.Instance.BenefitDisplayTime = (int)Math.Round(stopwatch.Elapsed.TotalSeconds);
              log.WriteAsync(LogOutput.Event.Success, $@"BenefitSelectionState {state}");
              switch (state)
              {
                case BenefitSelectionState.SetAmazonDashOrSuppliesNotification:
                  ServiceSetupLogInformation.Instance.BenefitResult = EventResult.Success;
                  var initialState = ServiceSetupLogInformation.Instance.InitialLoginResult;
                  // The login outcome follows the status recorded at the start: an initially
                  // logged-in user or a normal re-login counts as already completed, anything else
                  // as success.
                  if (initialState == LoginStatus.NormalReLogin || initialState == LoginStatus.InitialLoggedIn)
                  {
                    ServiceSetupLogInformation.Instance.LoginResult = EventResult.AlreadyCompleted;
                  }
                  else
                  {
                    ServiceSetupLogInformation.Instance.LoginResult = EventResult.Success;
                  }
                  mainThreadService.InvokeOnMainThreadSynchronously(() =>
                  {
                    service.Dismiss();
                    GoNextFromIntroduction(context, null, true);
                });
                  break;
                case BenefitSelectionState.GoToSupplyPortal:
                  // Supply portal shop
                  ServiceSetupLogInformation.Instance.Service = ServiceType.Supply;
                  ServiceSetupLogInformation.Instance.BenefitResult = EventResult.Success;
                      Process.Start(GetSuppliesURL(context));
                  break;
                case BenefitSelectionState.NextTime:
                // NextTime and any unlisted state clear the service type and log both benefit and
                // login as cancelled.
                default:
                  ServiceSetupLogInformation.Instance.Service = ServiceType.Unknown;
                  ServiceSetupLogInformation.Instance.BenefitResult = EventResult.Cancel;
                  ServiceSetupLogInformation.Instance.LoginResult = EventResult.Cancel;
                  break;
              }
              supplyBenefitService.CancelListening();
              mainThreadService.InvokeOnMainThreadSynchronously(() =>
                {
                  service.Dismiss();
            });
            });
      // A default result stays in place if the task fails. If so, its State will not be Started
      // and the error branch below runs.
      BaseWebPageListenService.StartListeningResult result = new BaseWebPageListenService.StartListeningResult();

      var requestfrom = ConvertToRequestFrom(ServiceSetupLogInformation.Instance.Root);

      // result is filled in by this task before it dismisses the indicator, and Show blocks until
      // then, so the State check below sees the final result.
      Task.Run(async () =>
      {
        result = await supplyBenefitService.CreateUrlAndStartListening(context.ServiceInformation.SubscriptionServiceCapability.NewBenefitPage,
          GetRequestFrom(requestfrom),
          context.DeviceInfoCapability.SerialNumber,
          context.DeviceInfoCapability.ModelName,
          localizeService.GetCurrentRegion(),
          localizeService.GetCurrentLanguage(),
          Convert.ToInt32(UserAuthenticationService.Instance.IsEnrollBPlus).ToString(),
          GetUtmParamInfo(@"BenefitPage", requestfrom));
        mainThreadService.InvokeOnMainThreadSynchronously(() =>

        {
          indicatorDialogService.Dismiss(); });

      });
      indicatorDialogService.Show(displayStringService.GetString("APP_PROCESSING_FUNCTION"));

      WebView2Settings webView2Settings = new WebView2Settings()
      {
        IsScriptEnabled = true
      };
      Action afterBeforeDisposedAction = ElravoMvxCommandExceptionGuard.Wrap(async () =>
      {
        context.IsServiceIntroductionShow = true;
        await ApplicationService.Instance.DeviceManager.UpdateDeviceContextAsync(context).ConfigureAwait(false);
      });
      // The page is shown only when listening started. Closing the page cancels listening.
      // Otherwise the listener's error message and details are written to the log and nothing is
      // shown.
      if (result.State == BaseWebPageListenService.ListenState.Started)
      {

        log.WriteAsync(LogOutput.Event.Success, @"NewBenefitPage " + result.Url);
        stopwatch = Stopwatch.StartNew();
        service.Show(WebViewDialogType.LoadUrlToWebView, result.Url, webView2Settings, false, () =>
    { supplyBenefitService.CancelListening(); }, false, null, null, null, onBeforeWindowDisposedAction: afterBeforeDisposedAction);
      }
      else
      {
        log.WriteAsync(LogOutput.Event.Fail, @"NewBenefitPageError " + result.Error.Message, LogOutput.KeywordFlag.Error, errorInformation: result.Error);
      }
    }

    /// <summary>
    /// 구독 온보딩 화면 표시 후 Notification 단계로 넘어가거나 가입/설정을 실행하는 메서드
    /// </summary>
    /// <param name="isShowWebPage">약속 사전 스크립트 처럼 화면 표시 없이 설정 결과만 보고할 경우 false</param>
    public void GoNextFromIntroduction(DeviceContext context, Action introductionDismiss, bool isShowWebPage = true)
    {
      // Background task shown with the processing indicator. The connection check runs first. When
      // pages are shown, forced-update and firmware checks follow. Without a token the flow goes
      // to sign-in. With a token, an existing link goes to the redirect page, and a missing link
      // goes to web-view sign-in or the link view depending on region and API version.
      var runTask = Task.Run(
        async () =>
        {

          var result = await SupplyServiceFirmwareVersionCompatibleChecker.IsConnectionAlive(context.DeviceInfoCapability);
          // A null response, a null status code or the code "0" all count as no connection. Any
          // other non-null code continues.
          if (result == null || result.DeviceStatus?.StatusCode == null || result.DeviceStatus.StatusCode == "0")
          {
            mainThreadService.InvokeOnMainThreadSynchronously(() =>
              {
                indicatorDialogService.Dismiss();
              });
            ShowConnectionErrorDialog(context);

            return;
          }
          // Stored before the checks so OpenRedirectPageAsync, called later in this same run, sees
          // this call's value.
          this.isShowWebPage = isShowWebPage;

          if (isShowWebPage) // 약속 사전 스크립트 처럼 화면 표시 없이 설정 결과만 보고할 경우 Force update 체크 건너 뜀
          {
            if (await Mvx.Resolve<IForceUpdateService>().CheckNeedForceUpdate(context.DeviceInfoCapability, null, null, ForceUpdateCaller.Setup))
            {
              mainThreadService.InvokeOnMainThreadSynchronously(() =>
                {
                  indicatorDialogService.Dismiss();
                  introductionDismiss?.Invoke();
                });
              return;
            }
            if (await SupplyServiceFirmwareVersionCompatibleChecker.ShouldUpdateFirmware(localizeService, context.DeviceInfoCapability))
            {
              if (!await this.ShowFirmUpdateRequiredDialog(context))
              {
                mainThreadService.InvokeOnMainThreadSynchronously(() =>
                {
                  indicatorDialogService.Dismiss();
                });
                return;
              }
            }
          }

          // Success is reported to the caller before sign-in or linking has happened.
          offerCompletedAction?.Invoke(true, InduceError.None);

          var token = await serviceVisibilityChecker.GetBolAccountToken();
          if (string.IsNullOrEmpty(token))
          {
            mainThreadService.InvokeOnMainThreadSynchronously(
            () =>
            {
              indicatorDialogService.Dismiss();
              OpenLoginPage(context, introductionDismiss);
            });
          }
          else
          {
            // A stored token means sign-in is logged as already completed and skipped.
            ServiceSetupLogInformation.Instance.LoginResult = EventResult.AlreadyCompleted;
            var bocBolLink = await serviceVisibilityChecker.CheckBocBolLink(context);

            if (bocBolLink)
            {
              ServiceSetupLogInformation.Instance.ApprovalResult = EventResult.AlreadyCompleted;
              ServiceSetupLogInformation.Instance.BocRegistResult = EventResult.AlreadyCompleted;
              ServiceSetupLogInformation.Instance.BolLinkResult = EventResult.AlreadyCompleted;
              mainThreadService.InvokeOnMainThreadSynchronously(() =>
              {
                indicatorDialogService.Dismiss();
              });
              ServiceSetupLogInformation.Instance.OpenRedirectPageResult = EventResult.Success;
              // Opens the redirect page with guidance not skipped. introductionDismiss runs only
              // after the page request returns.
              await OpenRedirectPageAsync(context);

              // Redirect page
              introductionDismiss?.Invoke();
            }
            else
            {
              mainThreadService.InvokeOnMainThreadSynchronously(
                  () =>
                  {
                    indicatorDialogService.Dismiss();
                    var country = localizeService.GetCurrentRegion();
                    if (String.Equals(country, "US") || String.Equals(country, "CA"))
                    {
                      // In US and CA, the web-view sign-in is used only when ApiVersion is not "1"
                      // and the flow did not start from the device root. Every other case shows
                      // the link view with the dismiss callback.
                      if (!String.Equals(context.ServiceInformation.BolServiceCapability.ApiVersion, "1") && ServiceSetupLogInformation.Instance.Root != SetupRoot.Device) // SetupRoot == Device일 때 무조건 새버전 띄우지 않도록
                      {
                        OpenLoginPageWebView(context);
                      }
                      else
                      {
                        ShowBocBolLinkView(context, introductionDismiss);
                      }
                    }
                    else
                    {
                      ShowBocBolLinkView(context, introductionDismiss);
                    }
                  }

              );
            }
          }
        });
      indicatorDialogService.Show(displayStringService.GetString("APP_PROCESSING_FUNCTION"));
    }

    /// <summary>
    /// Marks the redirect step successful, then starts the redirect page in a background task and
    /// returns without waiting for it.
    /// </summary>
    protected override void FinishLinkBocBolAsync(DeviceContext context)
    {
      ServiceSetupLogInformation.Instance.OpenRedirectPageResult = EventResult.Success;
      Task.Run(async () =>
      {
        await OpenRedirectPageAsync(context, false);
      });
    }

    /// <summary>
    /// 완료 후 redirect 하는 ws 표시
    /// </summary>
    protected override async Task OpenRedirectPageAsync(DeviceContext context, bool skipGuidance = false)
    {
      // The API client is created on first use with the context's BOL base URL, then reused even
      // for a different context.
      bolApiService = bolApiService ?? new BolApiService(new ApiCommandService(context.ServiceInformation.BolServiceCapability.BaseUrl, null), null);
      var serial = context.DeviceInfoCapability.SerialNumber;
      var version = Mvx.Resolve<IApplicationInformationService>().GetVersion().Replace(@".", @"-");

      var root = ServiceSetupLogInformation.Instance.Root;
      var requestfrom = ConvertToRequestFrom(root);
      // Asks the portal for the redirect URL. The request carries serial, request source, region,
      // language, the "1"/"0" enrollment flag and UTM data tagged "RedirectPage".
      var redirectUrlResult = await bolApiService.GetSupplyServicePortalUrl(context.ServiceInformation.SubscriptionServiceCapability.ServiceRedirectUrl,
        serial,
        GetRequestFrom(requestfrom),
        localizeService.GetCurrentRegion(), localizeService.GetCurrentLanguage(),
        Convert.ToInt32(UserAuthenticationService.Instance.IsEnrollBPlus).ToString(),
        GetUtmParamInfo("RedirectPage", requestfrom));
      // With a URL, the browser is launched only when isShowWebPage is true; otherwise the URL is
      // fetched and dropped. Without one, only a DeviceException triggers an error log upload with
      // its code, and other failures end silently.
      if (!String.IsNullOrEmpty(redirectUrlResult.Value))
      {
        if (isShowWebPage)
        {
                    // Redirect page
                    Process.Start(redirectUrlResult.Value);
          LogOutput.GetInstance().WriteAsync(LogOutput.Event.Success, "SubscriptionRedirectPage " + redirectUrlResult.Value, 0x4);
        }
      }
      else
      {
        if (redirectUrlResult.Exception is DeviceException DeviceException)
        {

          ServiceSetupLogInformation.UploadErrorLogIfNeeded(context.DeviceInfoCapability, DeviceException.ErrorCode.ConvertToString());
        }
      }
    }

    public void SetOfferingCompletedAction(Action<bool, InduceError> onOfferCompletedAction)
    {
      // Replaces any earlier callback; passing null turns reporting off.
      offerCompletedAction = onOfferCompletedAction;
    }

    /// <summary>
    /// Builds the supplies shop URL from the configured environment and region. Text that
    /// Enum.TryParse rejects falls back to Prod. A numeric string parses even if no member matches
    /// and then hits the default branch.
    /// </summary>
    public string GetSuppliesURL(DeviceContext context)
    {
      Config config;
      if (!Enum.TryParse(ApplicationService.Instance.FeatureCustomizeSetting.SSSConfig, out config))
      {
        config = Config.Prod;
      }

      string result;
      var country = localizeService.GetCurrentRegion();
      string suppliesURL = "";
      var language = localizeService.GetCurrentLanguage();
      // A fixed prefix is removed from the model name before it goes into the query.
      var model = context.DeviceInfoCapability.ModelName.Replace("Brother ", string.Empty);
      var param = "";
      // CA uses its own host with model and language parameters. Every other region, not only US,
      // uses the second host with a q parameter. For example, model "ABC 123" gives the query
      // "?q=ABC%20123", because EscapeUriString encodes the space but keeps ?, = and &.
      if (country == "CA")
      {
        switch (config)
        {
          case Config.Prod:
            suppliesURL = @"https://www.supplies-ca.example/genuine-ink-toner/c/Genuine-ink-toner";
            break;
          case Config.Qa:
            suppliesURL = @"https://test.supplies-ca.example/genuine-ink-toner/c/Genuine-ink-toner";
            break;
          case Config.Dev:
          default:
            suppliesURL = @"https://dev.supplies-ca.example/genuine-ink-toner/c/Genuine-ink-toner";
            break;
        }
        param = Uri.EscapeUriString("?model=" + model + "&language=" + language);
      }
      else
      {
        switch (config)
        {
          case Config.Prod:
            suppliesURL = @"https://supplies-us.example/supplies-and-accessories-search-result";
            break;
          case Config.Qa:
            suppliesURL = @"https://qa.supplies-us.example/supplies-and-accessories-search-result";
            break;
          case Config.Dev:
          default:
            suppliesURL = @"https://dev-ciam-ecommerce.supplies-us.example/supplies-and-accessories-search-result";
            break;
        }
        param = Uri.EscapeUriString("?q=" + model);
      }
      result = suppliesURL + param;
      return result;
    }

        /// <summary>
        /// Blocks on the subscription info to set service_type: "1" when IsEcoProRental contains
        /// "On", "0" otherwise or when any part is null. The whole query is escaped with
        /// EscapeUriString, UTM parameters are appended with "&amp;" when present, and the result
        /// is added to the capability's BenefitPage.
        /// </summary>
        public string GetBenefitPageURL(DeviceContext context)
        {
            var country = localizeService.GetCurrentRegion();
            var language = localizeService.GetCurrentLanguage();
            var serialNumber = context.DeviceInfoCapability.SerialNumber;
            var root = ServiceSetupLogInformation.Instance.Root;
            var requestfrom = ConvertToRequestFrom(root);

            var model = context.DeviceInfoCapability.ModelName;
            var serial = context.DeviceInfoCapability.SerialNumber;
            var enrollmentType = Convert.ToInt32(UserAuthenticationService.Instance.IsEnrollBPlus).ToString();
            // ?? binds tighter than ?:, so the null-safe check is reduced to a bool first and then
            // mapped to "1" or "0".
            var isEcoPro = System.Threading.Tasks.Task.Run(async () => await GetSubscInformation(context)).Result?.IsEcoProRental?.Contains("On") ?? false ? "1" : "0";
            var param = Uri.EscapeUriString("?request_from=" + GetRequestFrom(requestfrom) + "&service_status=" + enrollmentType + "&country=" + country + "&language=" + language + "&device_model=" + model + "&device_serial_no=" + serial + "&service_type=" + isEcoPro);
            var utmParam = GetUtmParamInfo("BenefitPage", requestfrom);
            if (utmParam != null)
            {
                var utmQuery = Uri.EscapeUriString(utmParam.GetUtmQuery());
                param += "&" + utmQuery;
            }
            return context.ServiceInformation.SubscriptionServiceCapability.BenefitPage + param;
        }

    /// <summary>
    /// Like OpenNewBenefitPage but for the subscription benefit page. Every reported state first
    /// records success and the login status, then cancels listening. DidSelection continues setup
    /// unless the user has "cmps". NeedAuthorize opens the redirect page only if the account is
    /// linked. Canceled overwrites both results with Cancel. The page dialog is dismissed after
    /// every state.
    /// </summary>
    public void OpenSubscriptionBenefitPage(DeviceContext context)
    {
      var log = LogOutput.GetInstance();
      var service = WebViewDialogService.Instance;
      var subscriptionBenefitPageListenService = new SubscriptionBenefitPageListenService(context.ServiceInformation.BolServiceCapability.BaseUrl);
      subscriptionBenefitPageListenService.Initialize(
            (state) =>
            {
              stopwatch.Stop();
              ServiceSetupLogInformation.Instance.BenefitDisplayTime = (int)Math.Round(stopwatch.Elapsed.TotalSeconds);
              ServiceSetupLogInformation.Instance.BenefitResult = EventResult.Success;
              var initialState = ServiceSetupLogInformation.Instance.InitialLoginResult;
              if (initialState == LoginStatus.NormalReLogin || initialState == LoginStatus.InitialLoggedIn)
              {
                ServiceSetupLogInformation.Instance.LoginResult = EventResult.AlreadyCompleted;
              }
              else
              {
                ServiceSetupLogInformation.Instance.LoginResult = EventResult.Success;
              }
              log.WriteAsync(LogOutput.Event.Success, $@"BenefitSelectionState {state}");
              subscriptionBenefitPageListenService.CancelListening();
              switch (state)
              {
                case SubscriptionBenefitState.DidSelection:
            // serviceList is filled in by a task before it dismisses the indicator, and Show blocks
            // until then, so the "cmps" check reads the filled list.
            List< string > serviceList = new List< string >();
                  mainThreadService.InvokeOnMainThreadSynchronously(() =>
                    {
                      service.Dismiss();
                      Task.Run(async () =>
                        {
                  serviceList = await serviceVisibilityChecker.GetUserServicesAsync(context);
                  mainThreadService.InvokeOnMainThreadSynchronously(() =>
                  {
                    indicatorDialogService.Dismiss();
                });
                        });
                      indicatorDialogService.Show(displayStringService.GetString("APP_PROCESSING_FUNCTION"));
                      // A "cmps" service blocks subscribing: only a confirm-only message with an
                      // OK button is shown, with this instance as listener, and setup stops.
                      if (serviceList.Contains("cmps"))
                      {
                        mainThreadService.InvokeOnMainThreadSynchronously(() =>
                        {
                          var okButton = new MessageDialogButton()
                          {
                            Title = displayStringService.GetString("APP_OK_FUNCTION"),
                          };
                          messageDialogService.Show(this, MessageDialogType.ConfirmOnly, displayStringService.GetString("APP_CANNOTSUBSCRIBE_ERROR_TITLE"), displayStringService.GetString("APP_CANNOTCMPS_ERROR_MESSAGE"), new List<MessageDialogButton>() { okButton });
                        });
                      }
                      else
                      {
                        mainThreadService.InvokeOnMainThreadSynchronously(() =>
                        {
                          // Continues setup with pages shown and no dismiss callback.
                          GoNextFromIntroduction(context, null);
                        });
                      }
                    });
                  break;
                case SubscriptionBenefitState.NeedAuthorize:
                  // Log upload is switched off for this path. The redirect page opens only if the
                  // account link check succeeds; otherwise the indicator is dismissed and nothing
                  // else happens.
                  ServiceSetupLogInformation.Instance.ShouldUploadLog = false;
                  mainThreadService.InvokeOnMainThreadSynchronously(() =>
                  {
                    service.Dismiss();
                    Task.Run(async () =>
                      {
                  if (await serviceVisibilityChecker.CheckBocBolLink(context))
                  {
                    await OpenRedirectPageAsync(context, false);
                  }
                  mainThreadService.InvokeOnMainThreadSynchronously(() =>
                  {
                    indicatorDialogService.Dismiss();
                  });

                      });
                    indicatorDialogService.Show(displayStringService.GetString("APP_PROCESSING_FUNCTION"));
                  });
                  break;
                case SubscriptionBenefitState.Canceled:
                  // Replaces the success values written at the top of this callback.
                  ServiceSetupLogInformation.Instance.BenefitResult = EventResult.Cancel;
                  ServiceSetupLogInformation.Instance.LoginResult = EventResult.Cancel;
                  break;
              }
              mainThreadService.InvokeOnMainThreadSynchronously(() =>
                {
                  service.Dismiss();
                });
            });
      // As in OpenNewBenefitPage, result is set by a task before it dismisses the indicator.
      BaseWebPageListenService.StartListeningResult result = new BaseWebPageListenService.StartListeningResult();
      var requestfrom = ConvertToRequestFrom(ServiceSetupLogInformation.Instance.Root);
      Task.Run(async () =>
      {
        // The service_type flag is built as in GetBenefitPageURL, but awaited inside the task and
        // passed as its own argument to the listener.
        var eco = await GetSubscInformation(context);
        var isEcoPro = eco?.IsEcoProRental?.Contains("On") ?? false ? "1" : "0";
        result = await subscriptionBenefitPageListenService.CreateUrlAndStartListening(context.ServiceInformation.SubscriptionServiceCapability.SubscriptionBenefitPage,
          GetRequestFrom(requestfrom),
          context.DeviceInfoCapability.SerialNumber,
          context.DeviceInfoCapability.ModelName,
          localizeService.GetCurrentRegion(),
          localizeService.GetCurrentLanguage(),
          Convert.ToInt32(UserAuthenticationService.Instance.IsEnrollBPlus).ToString(),
          isEcoPro,
          GetUtmParamInfo(@"BenefitPage", requestfrom));
        mainThreadService.InvokeOnMainThreadSynchronously(() =>
        {
      indicatorDialogService.Dismiss();
    });
    });
      indicatorDialogService.Show(displayStringService.GetString("APP_PROCESSING_FUNCTION"));
      WebView2Settings webView2Settings = new WebView2Settings()
      {
        IsScriptEnabled = true
    };
      Action onBeforeWindowDisposedAction = ElravoMvxCommandExceptionGuard.Wrap(async () =>
    {
      context.IsServiceIntroductionShow = true;
          await ApplicationService.Instance.DeviceManager.UpdateDeviceContextAsync(context).ConfigureAwait(false);
    });
      // Shows the page only when listening started, with closing the page cancelling the listener.
      // A failed start logs the listener's error and nothing is shown.
      if (result.State == BaseWebPageListenService.ListenState.Started)
      {
        log.WriteAsync(LogOutput.Event.Success, @"NewBenefitPage " + result.Url);
        stopwatch = Stopwatch.StartNew();
        service.Show(WebViewDialogType.LoadUrlToWebView, result.Url, webView2Settings, false, () => { subscriptionBenefitPageListenService.CancelListening(); }, false, null, null, null, null, onBeforeWindowDisposedAction: onBeforeWindowDisposedAction);
      }
      else
      {
        log.WriteAsync(LogOutput.Event.Fail, @"NewBenefitPageError " + result.Error.Message, LogOutput.KeywordFlag.Error, errorInformation: result.Error);
      }
    }
  }
}
