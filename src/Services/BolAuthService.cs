/*
 * Shows the BOL login and logout pages in a web view dialog and turns the page callbacks into
 * results. For login, a listener is created and given a callback that records the account result,
 * stops listening, dismisses the dialog and completes a TaskCompletionSource. Listening then
 * starts on a URL built from the login URL plus request source, device, region, language and UTM
 * data, and only after that is the dialog shown. The returned task resolves when the callback
 * fires, when the user closes the dialog, or at once if listening fails to start. Logout follows
 * the same pattern but returns without waiting for the page; its callback may reopen the login
 * page, reads the account token and calls LogoutPotosAccountAsync when that token is empty.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BolService.BOL.WebCallback;
using Elravo.Common.Log;
using Elravo.UI.Core;
using Elravo.UI.Core.Log;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ValueObjects;
using Elravo.UI.Core.ViewModels;
using MvvmCross.Platform;

namespace Elravo.UI.Wpf.Services
{
    public class BolAuthService
        : IBolAuthService
            , IMessageDialogListener
    {
        /// <summary>
        /// These field initializers resolve from the Mvx container whenever an instance is created,
        /// so the services must be registered before this class is constructed.
        /// </summary>
        public IMainThreadService mainThreadService = Mvx.Resolve<IMainThreadService>();
        public ISubscriptionService subscriptionService = Mvx.Resolve<ISubscriptionService>();
        /// <summary>
        /// Supplies the request-source value and the UTM parameters that are passed into the login
        /// and logout page URLs.
        /// </summary>
        private ServiceSetupBase setupService = new ServiceSetupBase();

        private ILocalizeService localizeService = Mvx.Resolve<ILocalizeService>();

        private IDisplayStringService displayStringService = Mvx.Resolve<IDisplayStringService>();
        private ICircleIndicatorDialogService indicatorDialogService = Mvx.Resolve<ICircleIndicatorDialogService>();
        
        /// <summary>
        /// Displays the BOL login/home page.
        /// </summary>
        /// <param name="requestFrom">The request source of the login page display (setup wizard or worklist).</param>
        /// <param name="context">The device whose information is passed to the login page.</param>
        /// <param name="isActionRequired">Whether or not to also display the login expired dialog.</param>
        public async Task<bool> OpenBolLoginPageAsync(
            RequestFrom requestFrom,
            DeviceContext context = null,
            bool isActionRequired = false)
        {
            // Captured by the login callback and set to true only on TokenPublished, so every
            // other state completes the task with false.
            var result = false;
            var log = LogOutput.GetInstance();
          
            // Completed by whichever of three paths runs first: the page callback, the close
            // action or the start failure. The close action and the failure branch use
            // TrySetResult, so a second completion is ignored. The callback uses SetResult, which
            // requires that it be the first.
            var tcs = new TaskCompletionSource<bool>();
            // The login URL is taken from the device context's capability, then from the shared
            // user-authentication capability, and only when both are empty from a fetch without a
            // device. For example, with context null and no shared capability, the fetched
            // LoginUrl is used, and a placeholder string is used if that is null as well.
            var loginUrl = context?.ServiceInformation.BolServiceCapability?.LoginUrl
                ?? Elravo.UI.Core.Services.UserAuthenticationService.Instance.BolServiceCapability?.LoginUrl;
            if (string.IsNullOrEmpty(loginUrl))
            {
                loginUrl = (await subscriptionService.GetBolServiceCapabilityWithoutDeviceAsync())?.LoginUrl ?? "CannotGetLoginUrl";
            }

            var service = WebViewDialogService.Instance;
            var bolLoginPageListenService = new BolLoginPageListenService();

            // The callback is registered before listening starts, so no state event can arrive
            // without a handler.
            bolLoginPageListenService.Initialize(state =>
            {
                // The shared account result is recorded only for setup-wizard and worklist
                // requests; other sources leave ServiceSetupLogInformation unchanged.
                if (requestFrom == RequestFrom.SetupWizard || requestFrom == RequestFrom.Worklist)
                {
                    switch (state)
                    {
                        case LoginState.TokenPublished:
                            ServiceSetupLogInformation.Instance.AccountResult = AccountResult.LoginSuccess;
                            break;
                        case LoginState.Canceled:
                            ServiceSetupLogInformation.Instance.AccountResult = AccountResult.LoginCancel;
                            break;
                        default:
                            ServiceSetupLogInformation.Instance.AccountResult = AccountResult.LoginFailure;
                            break;
                    }
                }

                log.WriteAsync(
                    LogOutput.Event.Information,
                    $"LoginState {state}");

                if (state == LoginState.TokenPublished)
                {
                    result = true;
                }

                // Listening stops before the dialog is dismissed, so no further states reach this
                // callback.
                bolLoginPageListenService.CancelListening();

                // Dispatched synchronously, so the dialog is gone before SetResult lets the
                // awaiting caller resume.
                mainThreadService.InvokeOnMainThreadSynchronously(() => service.Dismiss());

                tcs.SetResult(result);
            });

            // Passed to the dialog as nextAction. It does nothing unless isActionRequired is set.
            // Task.Run moves the work off the current thread, and the warning is then shown on the
            // main thread with this instance as its listener, so the OK press arrives in
            // MessageDialogButtonSelected.
            void ActionRequiredForLoginExpired()
            {
                if (isActionRequired)
                {
                    Task.Run(() => mainThreadService.InvokeOnMainThreadSynchronously(() =>
                    {
                        var messageDialogService =
                            Mvx.Resolve<IMessageDialogService>();
                        MessageDialogButton okButton = new MessageDialogButton
                        {
                            Title = displayStringService.GetString("APP_OK_FUNCTION"),
                        };
                        messageDialogService.Show(this,
                            MessageDialogType.Warning2,
                            displayStringService.GetString("APP_LOGON_EXPIRED_TITLE"),
                            displayStringService.GetString("APP_LOGON_EXPIRED_MESSAGE"),
                            new List<MessageDialogButton> { okButton });
                    }));
                }
            }

            // Passed as closeAction for when the user closes the form. It records LoginUnexecute
            // for wizard and worklist requests and resolves false; if the callback has already
            // completed the task, the TrySetResult call has no effect.
            void ActionInClosingLoginForm()
            {
                log.WriteAsync(
                    LogOutput.Event.Information,
                    "LoginState ClosedByCloseButton");

                if (requestFrom == RequestFrom.SetupWizard || requestFrom == RequestFrom.Worklist)
                {
                    ServiceSetupLogInformation.Instance.AccountResult = AccountResult.LoginUnexecute;
                }

                tcs.TrySetResult(false);
            }

            // Serial number and model name are null when no device context is given, so the URL
            // then carries no device information.
            var createUrlAndStartListeningResult = bolLoginPageListenService.CreateUrlAndStartListening(
                loginUrl,
                setupService.GetRequestFrom(requestFrom)
                , context?.DeviceInfoCapability.SerialNumber
                , context?.DeviceInfoCapability.ModelName
                , localizeService.GetCurrentRegion()
                , localizeService.GetCurrentLanguage()
                , setupService.GetUtmParamInfo("LoginPage", requestFrom));

            // The dialog is shown only once listening has started; CancelListening is handed to
            // the dialog together with the two local actions.
            if (createUrlAndStartListeningResult.State == BolWebCallbackService.ListenState.Started)
            {
                log.WriteAsync(
                      LogOutput.Event.Information,
                      $"BolLoginPage {createUrlAndStartListeningResult.Url}");

                service.Show(WebViewDialogType.LoginPage,
                    createUrlAndStartListeningResult.Url,
                    new WebView2Settings { IsScriptEnabled = true },
                    showMinimizeButton: true,
                    bolLoginPageListenService.CancelListening,
                    isAllowExternalNavigate: false,
                    onLoadCompleted: null,
                    onErrorOccur: null,
                    navigateFunction: null,
                    jsFunctionRedirect: null,
                    nextAction: ActionRequiredForLoginExpired,
                    closeAction: ActionInClosingLoginForm);

                // For setup-wizard requests, the flag is saved through the XML-backed setting
                // store as soon as the page is shown, before the login outcome is known.
                if (requestFrom == RequestFrom.SetupWizard)
                {
                    var applicationSettingService = new ApplicationSettingService(Mvx.Resolve<ISettingStoreToXMLService>());
                    applicationSettingService.AppSetting.FirstBolLoginHasShown = true;
                    applicationSettingService.Save();
                }
            }
            else
            {
                // If listening fails to start, the error is logged with its exception object and
                // the method resolves false without showing any dialog.
                log.WriteAsync(
                    LogOutput.Event.Error,
                    $"BolLoginPageError {createUrlAndStartListeningResult.Error.Message}",
                    LogOutput.ObjectContainer(createUrlAndStartListeningResult.Error));
                tcs.TrySetResult(false);
            }

            // Suspends until the callback, the close action or the failure branch completes the
            // task.
            return await tcs.Task;
        }

        /// <summary>
        /// Displays the BOL Logout page.
        /// </summary>
        public async Task OpenBolLogoutPageAsync(RequestFrom requestFrom)
        {
            // Both URLs come from the shared capability. When logoutUrl is empty, both are
            // replaced from the device-less fetch, even if baseUrl was already set.
            var userauthenticationService = Elravo.UI.Core.Services.UserAuthenticationService.Instance;
            var logoutUrl = userauthenticationService.BolServiceCapability?.LogoutUrl;
            var baseUrl = userauthenticationService.BolServiceCapability?.BaseUrl;
            var log = LogOutput.GetInstance();
            
            if (string.IsNullOrEmpty(logoutUrl))
            {
                Elravo.Common.Descriptor.Device.BolServiceCapability bolServiceCapability;
                bolServiceCapability = await subscriptionService.GetBolServiceCapabilityWithoutDeviceAsync();
                logoutUrl = bolServiceCapability?.LogoutUrl ?? "CannotGetLogoutUrl";
                baseUrl = bolServiceCapability?.BaseUrl ?? "CannnotGetBaseUrl";
            }

            var service = WebViewDialogService.Instance;
            // The listener is constructed with the base URL, unlike the login listener, which
            // takes only the login URL when it starts.
            var bolLogoutPageListenService =
                new AccountPageListenService(baseUrl);

            // As an async void local function it returns no task, so OpenBolLogoutPageAsync never
            // waits for it and cannot observe its exceptions. Listening stops first, so each state
            // is handled once.
            async void ActionInAccountPage(AccountPageState state)
            {
                log.WriteAsync(
                    LogOutput.Event.Information,
                    $"LogoutState {state}");
                bolLogoutPageListenService.CancelListening();
                switch (state)
                {
                    // Unlike the login callback, this records the account result for every request
                    // source.
                    case AccountPageState.ProfileEditCompleted:
                        ServiceSetupLogInformation.Instance.AccountResult = AccountResult.LoginSuccess;
                        break;
                    // The logout dialog is dismissed, and the whole login flow is awaited before
                    // the token check below runs.
                    case AccountPageState.TransferToLoginPage:
                        ServiceSetupLogInformation.Instance.AccountResult = AccountResult.LoginFailure;
                        service.Dismiss();
                        await OpenBolLoginPageAsync(requestFrom);
                        break;
                    case AccountPageState.NotSynchronizedLogout:
                        ServiceSetupLogInformation.Instance.AccountResult = AccountResult.LoginCancel;
                        break;
                    // Any unlisted state records LoginFailure and shows the error dialog on the
                    // main thread after dismissing the web view.
                    default:
                        ServiceSetupLogInformation.Instance.AccountResult = AccountResult.LoginFailure;
                        mainThreadService.InvokeOnMainThreadSynchronously(() =>
                        {
                            service.Dismiss();
                            var errorDialogManager = new ErrorDialogManager();
                            errorDialogManager.ShowError(new ErrorInfo(displayStringService.GetString("error_bs0200_00000000_message"), displayStringService.GetString("error_bs0200_00000000_title")));
                        });
                        break;
                }
                // This runs after every state, including those that already dismissed the dialog.
                // Here Dismiss is wrapped so that any exception it throws is logged and not
                // rethrown.
                var bolAccessToken = await Mvx.Resolve<IServiceVisibilityChecker>().GetBolAccountToken();

                mainThreadService.InvokeOnMainThreadSynchronously(() =>
                {
                    try
                    {
                        service.Dismiss();
                    }
                    catch (Exception ex)
                    {
                        log.WriteAsync(LogOutput.Event.Error, ex.Message);
                    }
                });

                try
                {
                    // A null or empty token triggers LogoutPotosAccountAsync, and a failure in
                    // that call is only logged.
                    if (string.IsNullOrEmpty(bolAccessToken))
                    {
                        await Mvx.Resolve<IOfferingCapabilityRequestService>().LogoutPotosAccountAsync();
                    }
                }
                catch (Exception ex)
                {
                    log.WriteAsync(LogOutput.Event.Error, ex.Message);
                }
            }

            // The handler is registered before listening starts, matching the order used for
            // login.
            bolLogoutPageListenService.Initialize(ActionInAccountPage);

            // Unlike the login listener, this start call is awaited, and it carries no device
            // data.
            var createWebStartListening = await bolLogoutPageListenService.CreateUrlAndStartListening(
                  logoutUrl,
                  setupService.GetRequestFrom(requestFrom)
                  , localizeService.GetCurrentRegion()
                  , localizeService.GetCurrentLanguage()
                  , setupService.GetUtmParamInfo("LogoutPage", requestFrom)
                  );

            // No nextAction or closeAction is passed, so closing the dialog by hand records no
            // account result.
            if (createWebStartListening.State == BolWebCallbackService.ListenState.Started)
            {
                {
                    log.WriteAsync(
                        LogOutput.Event.Information,
                        $"BolLogoutPage {createWebStartListening.Url}");

                    service.Show(WebViewDialogType.LoginPage,
                        createWebStartListening.Url,
                        new WebView2Settings { IsScriptEnabled = true },
                        showMinimizeButton: true,
                        bolLogoutPageListenService.CancelListening,
                        isAllowExternalNavigate: false,
                        onLoadCompleted: null,
                        onErrorOccur: null,
                        navigateFunction: null,
                        jsFunctionRedirect: null);
                }
            }
            else
            {
                // A start failure is only logged; the method then returns without showing a
                // dialog.
                log.WriteAsync(
                    LogOutput.Event.Error,
                    $"BolLogoutPageError {createWebStartListening.Error.Message}",
                    LogOutput.ObjectContainer(createWebStartListening.Error));
                
            }
        }

        /// <summary>
        /// Handles the buttons of the login-expired warning. The dialog is dismissed first, then
        /// the button's PressedAction runs if it is set. The OK button built above sets none, so
        /// pressing OK only closes the warning.
        /// </summary>
        public void MessageDialogButtonSelected(IMessageDialogService dialogService, MessageDialogButton button)
        {
            dialogService.Dismiss();

            button.PressedAction?.Invoke();
        }

      
    }
}
