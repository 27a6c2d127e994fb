/*
 * Decides whether the BOL-backed Plus service should be shown for a device and stores the results
 * in UserAuthenticationService.Instance. CheckUserAuthenticationServiceAsync is the entry point.
 * It resets that shared state and sets IsServiceVisivle from CheckServiceVisibilityAsync. For API
 * versions other than "1" it then calls either CheckBplusEnrolledAsync or GetUserServicesAsync;
 * both run CheckBocBolLink, which saves IsBocBolLinked through DeviceManager. One BolApiService is
 * built from the first base URL any method sees and is reused by every later call.
 */
namespace Elravo.UI.Wpf.Services
{
    using BolService.BOL;
    using BolService.BOL.API;
    using BolService.BOL.Exceptions;
    using BolService.Service;
    using Microsoft.Win32;
    using Elravo.Common.Descriptor.Device;
    using Elravo.Common.Log;
    using Elravo.UI.Core.Log;
    using Elravo.UI.Core.Services;
    using Elravo.UI.Core.ValueObjects;
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    /// <summary>ServiceVisibilityChecker class.</summary>
    public class ServiceVisibilityChecker : IServiceVisibilityChecker
    {
        /// <summary>
        /// Service name looked up in ServiceAvailableList by CheckBPlusCountry.
        /// </summary>
        private static readonly string RENDATIX_PLUS_NAME = "Rendatix+";

        /// <summary>
        /// Resolved from the MvvmCross container when the instance is constructed, so
        /// ISubscriptionService must already be registered by then.
        /// </summary>
        private readonly ISubscriptionService subscriptionService =
            MvvmCross.Platform.Mvx.Resolve<ISubscriptionService>();

        /// <summary>
        /// Built on first use by whichever method runs first and never replaced, so later calls
        /// keep the base URL taken from that first context.
        /// </summary>
        private IBolApiService bolApiService;

        /// <summary>CheckServiceVisibilityAsync method.</summary>
        /// <param name="context">DeviceContext.</param>
        /// <returns>Async task.</returns>
        public async Task<bool> CheckServiceVisibilityAsync(DeviceContext context)
        {
            // The is-not-true test treats a null ServiceInformation the same as a missing
            // capability.
            if (context.ServiceInformation?.HasBolServiceCapability is not true)
            {
                return false;
            }

            // Checks run in this order: not registered via MIB gives visible; no token gives
            // hidden; API "1" gives visible; otherwise the link status decides.
            this.bolApiService ??= new BolApiService(
                new ApiCommandService(context.ServiceInformation.BolServiceCapability.BaseUrl));

            // Not support registration of BOC without communication MIB. Display Plus bulb.
            if (!this.bolApiService.IsBocRegisteredViaMib(context.DeviceInfoCapability.ConnectionInfo.IpAddress))
            {
                return true;
            }

            // Not logged in BOL Account. Don't display Plus bulb.
            if (string.IsNullOrEmpty(await this.GetBolAccountToken().ConfigureAwait(false)))
            {
                return false;
            }

            // If ApiVersion = 1, Display Plus bulb.
            if (context.ServiceInformation.BolServiceCapability.ApiVersion == "1")
            {
                return true;
            }

            // Reached only with a token and an API version other than "1".
            var linkStatusResult = await this.bolApiService.GetLinkStatus(context.DeviceInfoCapability.SerialNumber)
                .ConfigureAwait(false);
            if (linkStatusResult.Value is null)
            {
                // A failed lookup is logged and still counts as visible.
                LogOutput.GetInstance().WriteAsync(
                    LogOutput.Event.ERROR,
                    linkStatusResult.Exception.Message ?? string.Empty,
                    4,
                    null,
                    new object[]
                        {
                            linkStatusResult,
                            context,
                        });
                return true;
            }

            // Hidden only when the status is NotRegistered and no user is linked; for example,
            // NotRegistered with LinkUser.This returns true.
            return linkStatusResult.Value.GetStatus() != DeviceLinkStatusResponse.DeviceLinkStatus.NotRegistered
                   || linkStatusResult.Value.GetLinkUser() != DeviceLinkStatusResponse.LinkUser.None;
        }

        /// <summary>IsWebView2RutimeInstalled method.</summary>
        /// <returns>WebView2 Runtime.</returns>
        public bool IsWebView2RutimeInstalled()
        {
            // The key path depends on OS bitness; on 64-bit systems the WOW6432Node branch is
            // read.
            bool ret = false;
            string key;
            if (Environment.Is64BitOperatingSystem)
            {
                key = "HKEY_LOCAL_MACHINE\\SOFTWARE\\WOW6432Node\\Microsoft\\EdgeUpdate\\Clients\\{F3017226-FE2A-4295-8BDF-00C3A9A7E4C5}";
            }
            else
            {
                key = "HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\EdgeUpdate\\Clients\\{F3017226-FE2A-4295-8BDF-00C3A9A7E4C5}";
            }

            // Registry.GetValue gives null when the key is absent, and the null default when the
            // "pv" value is absent.
            object value = Microsoft.Win32.Registry.GetValue(key, "pv", null);
            if (value != null)
            {
                string version = value.ToString();
                if (!string.IsNullOrEmpty(version) && version != "0.0.0.0")
                {
                    ret = true;
                }
            }

            return ret;
        }

        /// <summary>GetBolAccountToken method.</summary>
        /// <returns>A string containing BolAccountToken.</returns>
        public async Task<string> GetBolAccountToken()
        {
            // The account is loaded afresh on each call; a null account yields a null token, which
            // callers test with IsNullOrEmpty.
            var bolAccountService = new BolAccountService();
            var account = await bolAccountService.LoadBolAccountInfo().ConfigureAwait(false);

            return account?.AccessToken;
        }

        /// <summary>CheckBocBolLink.</summary>
        /// <param name="context">DeviceContext.</param>
        /// <returns>A bool.</returns>
        public async Task<bool> CheckBocBolLink(DeviceContext context)
        {
            // Without a token or ServiceInformation, false is saved and returned with no server
            // call.
            if (string.IsNullOrEmpty(await this.GetBolAccountToken().ConfigureAwait(false))
                || context.ServiceInformation == null)
            {
                context.IsBocBolLinked = false;
                await ApplicationService.Instance.DeviceManager.SaveDeviceContextAsync(context);
                return false;
            }

            this.bolApiService ??= new BolApiService(
                new ApiCommandService(context.ServiceInformation.BolServiceCapability.BaseUrl));

            var linkStatusResult = await this.bolApiService.GetLinkStatus(context.DeviceInfoCapability.SerialNumber)
                .ConfigureAwait(false);

            LogOutput.GetInstance().WriteAsync(
                LogOutput.Event.INFO,
                $"GetLinkStatus: {context.DeviceInfoCapability.ModelName}");

            // エラー情報の確認
            if (linkStatusResult.Value is null)
            {
                LogOutput.GetInstance().WriteAsync(
                    LogOutput.Event.ERROR,
                    linkStatusResult.Exception.Message ?? string.Empty,
                    4,
                    null,
                    new object[]
                        {
                            linkStatusResult,
                            context,
                        });
                context.IsBocBolLinked = false;
                await ApplicationService.Instance.DeviceManager.SaveDeviceContextAsync(context);
                return false;
            }

            // If the link user is This, only SelfLinkRegistered counts as linked; if Other, any
            // status counts; any other user gives false. For example, This with NotRegistered
            // gives false.
            var result = linkStatusResult.Value.GetLinkUser() == DeviceLinkStatusResponse.LinkUser.This
                ? linkStatusResult.Value.GetStatus() == DeviceLinkStatusResponse.DeviceLinkStatus.SelfLinkRegistered
                : linkStatusResult.Value.GetLinkUser() == DeviceLinkStatusResponse.LinkUser.Other;

            // An exception can come with a Value; a DeviceException's code is passed to
            // UploadErrorLogIfNeeded, and the computed result still stands.
            if (linkStatusResult.Exception is DeviceException deviceException)
            {
                ServiceSetupLogInformation.UploadErrorLogIfNeeded(
                    context.DeviceInfoCapability,
                    deviceException.ErrorCode.ConvertToString());
            }

            // Short-circuit: CheckBPlusCountry, which may rewrite settings, runs only for linked
            // devices.
            if (result && this.CheckBPlusCountry())
            {
                // デバイスをBOLサーバーに初回登録時Qwicksilverのアカウント作成処理が走らないため、ここで作成処理を入れる
                await MvvmCross.Platform.Mvx.Resolve<IOfferingCapabilityRequestService>()
                    .RegisterAndUpdatePotosAccountAsync(context, false);
            }

            // Each return path saves the context with IsBocBolLinked equal to the value returned.
            context.IsBocBolLinked = result;
            await ApplicationService.Instance.DeviceManager.SaveDeviceContextAsync(context);
            return result;
        }

        /// <summary>GetUserServicesAsync.</summary>
        /// <param name="context">DeviceContext.</param>
        /// <returns>Services List.</returns>
        public async Task<List<string>> GetUserServicesAsync(DeviceContext context)
        {
            // When bolApiService is not yet built, context.ServiceInformation.BolServiceCapability
            // must be present here.
            this.bolApiService ??= new BolApiService(
                new ApiCommandService(context.ServiceInformation.BolServiceCapability.BaseUrl));

            var userAuthenticationService = UserAuthenticationService.Instance;
            // For an unlinked device the shared ServiceList is emptied and a new empty list is
            // returned.
            if (!await this.CheckBocBolLink(context).ConfigureAwait(false))
            {
                userAuthenticationService.ServiceList.Clear();
                return new List<string>();
            }

            var serviceStatusResult = await this.bolApiService.GetServiceStatus(context.DeviceInfoCapability.SerialNumber)
                                        .ConfigureAwait(false);
            // Errors are only logged; the method goes on with whatever Value holds.
            if (serviceStatusResult.Exception != null)
            {
                LogOutput.GetInstance().WriteAsync(
                    LogOutput.Event.ERROR,
                    serviceStatusResult.Exception.Message ?? string.Empty,
                    4,
                    null,
                    new object[]
                        {
                            serviceStatusResult,
                            context,
                        });
            }

            // A missing Value is stored and returned as an empty list; callers such as
            // CheckBplusEnrolledAsync call Contains on it.
            var services = serviceStatusResult.Value ?? new List<string>();
            // The shared ServiceList and the returned list are the same object.
            userAuthenticationService.ServiceList = services;
            return services;
        }

        /// <summary>check if service is visible to user and get user service list.</summary>
        /// <param name="context">device context.</param>
        /// <returns>task.</returns>
        public async Task CheckUserAuthenticationServiceAsync(DeviceContext context)
        {
            LogOutput.LogWriteAsync(LogOutput.Event.INFO, "In CheckUserAuthenticationServiceAsync", 8, null, new object[] { context });
            var userAuthenticationService = UserAuthenticationService.Instance;

            // initialize
            userAuthenticationService.ServiceList.Clear();
            // Reset first, so a hidden service leaves ServiceList empty and IsEnrollBPlus false.
            userAuthenticationService.IsEnrollBPlus = false;

            userAuthenticationService.IsServiceVisivle =
                await this.CheckServiceVisibilityAsync(context).ConfigureAwait(false);

            // Service is available, get user service list.
            if (userAuthenticationService.IsServiceVisivle)
            {
                // BOL API v1 does not support services API
                if (context.ServiceInformation.BolServiceCapability.ApiVersion != "1")
                {
                    // With the Plus capability the enrollment check runs, and it loads services
                    // itself when token and country allow; without it, services load whenever a
                    // token exists.
                    var enableRendatixPlusMFDCheck = context.ServiceInformation.HasBplusServiceCapability;

                    // BOL API v2 and above support services API
                    if (enableRendatixPlusMFDCheck)
                    {
                        await this.CheckBplusEnrolledAsync(context)
                            .ConfigureAwait(false);
                    }
                    else
                    {
                        // BolToken is not Empty. Only when token is available
                        if (!string.IsNullOrEmpty(Task.Run(async () => await this.GetBolAccountToken()).Result))
                        {
                            await this.GetUserServicesAsync(context).ConfigureAwait(false);
                        }
                    }
                }
            }
        }

        /// <summary>CheckBPlusEnrolledAsync method.</summary>
        /// <param name="context">context.</param>
        /// <returns>void.</returns>
        public async Task CheckBplusEnrolledAsync(DeviceContext context)
        {
            LogOutput.LogWriteAsync(LogOutput.Event.INFO, "In CheckBPlusEnrolled", 8, null, new object[] { context });
            var userAuthenticationService = UserAuthenticationService.Instance;

            // BolToken is not Empty and Country is BPlusCountry
            if (!string.IsNullOrEmpty(await this.GetBolAccountToken().ConfigureAwait(false))
                && this.CheckBPlusCountry())
            {
                // GetUserServicesAsync runs CheckBocBolLink again, so an unlinked device yields an
                // empty list and IsEnrollBPlus stays false.
                var userServices = await this.GetUserServicesAsync(context).ConfigureAwait(false);
                userAuthenticationService.IsEnrollBPlus =
                    userServices.Contains("rendatix_plus_us")
                    || userServices.Contains("rendatix_plus_eu")
                    || userServices.Contains("rendatix_plus_ca");
            }
            else
            {
                // No token, or not a Plus country.
                userAuthenticationService.IsEnrollBPlus = false;
            }

            LogOutput.LogWriteAsync(LogOutput.Event.INFO, "Out CheckBPlusEnrolled", 8, null, new object[] { context });
        }

        /// <summary>CheckBPlusCountry method.</summary>
        /// <param name="isUpdateNeeded">Indicates whether setting values need to be updated.</param>
        /// <returns>true or false</returns>
        public bool CheckBPlusCountry(bool isUpdateNeeded = false)
        {
            // Settings are read afresh on each call through ISettingStoreToXMLService.
            ApplicationSettingService setting = new ApplicationSettingService(
                MvvmCross.Platform.Mvx.Resolve<ISettingStoreToXMLService>());

            // Get current CPS bolServiceCapability
            var userAuthenticationService = UserAuthenticationService.Instance;
            BolServiceCapability bolServiceCapability = userAuthenticationService.BolServiceCapability;

            // Use Settings values when the PG does not switch country and have value
            if (userAuthenticationService.IsBolServiceCapabilityAccessed && !isUpdateNeeded)
            {
                // Once the capability has been accessed and no update is asked for, the stored
                // flag is returned directly, with null read as false.
                return setting.AppSetting.IsBPlusCountry ?? false;
            }

            // Use Settings values when Device error
            if (bolServiceCapability == null || isUpdateNeeded)
            {
                // Fetched without a device by blocking on Task.Run; if it stays null, the decision
                // falls back to the stored settings below.
                bolServiceCapability =
                    Task.Run(async () => await this.subscriptionService.GetBolServiceCapabilityWithoutDeviceAsync())
                        .Result;
                LogOutput.GetInstance().WriteAsync(
                    LogOutput.Event.INFO,
                    "Reacquire BolServiceCapability: " + (bolServiceCapability != null ? "Success" : "Failed"));
            }

            bool? result = false;
            // If Plus is listed, the answer is the API version check: "Rendatix+" listed with
            // ApiVersion "2" gives true, and with "1" gives false.
            if (bolServiceCapability?.ServiceAvailableList.Contains(RENDATIX_PLUS_NAME) == true)
            {
                result = bolServiceCapability.ApiVersion != "1";
            }
            else
            {
                var localize = MvvmCross.Platform.Mvx.Resolve<ILocalizeService>();
                // Otherwise true only if the stored country still equals the current region and
                // the stored flag is true, so a region change gives false.
                if (setting.AppSetting.CountryCode == localize.GetCurrentRegion()
                    && setting.AppSetting.IsBPlusCountry == true)
                {
                    result = true;
                }
            }

            // operate value if Setting is not the latest
            if (setting.AppSetting.IsBPlusCountry != result ||
                setting.AppSetting.CountryCode != MvvmCross.Platform.Mvx.Resolve<ILocalizeService>().GetCurrentRegion())
            {
                // Settings are written and saved only when the flag or the region differs, so
                // repeated calls with the same outcome do not write.
                setting.AppSetting.IsBPlusCountry = result;
                setting.AppSetting.CountryCode =
                    MvvmCross.Platform.Mvx.Resolve<ILocalizeService>().GetCurrentRegion();
                setting.Save();
            }

            // result is never null here: it starts as false and is only ever assigned bools.
            return result.Value;
        }

        /// <summary>CheckTokenValidAsync method.</summary>
        /// <param name="context">DeviceContext.</param>
        /// <returns>Token.</returns>
        public async Task<string> CheckTokenValidAsync(DeviceContext context = null)
        {
            // The base URL may still be null here; it is used only if bolApiService has not been
            // built yet.
            string serviceBaseUrl = await this.GetServiceBaseUrl(context);

            this.bolApiService ??= new BolApiService(
                new ApiCommandService(serviceBaseUrl));
            var tokenResult = await this.bolApiService.GetLoginTokenWithoutDevice().ConfigureAwait(false);

            // Returns Value as it is; tokenResult.Exception is not checked here.
            return tokenResult.Value;
        }

        /// <summary>CheckTokenExpiredAsync method.</summary>
        /// <param name="context">DeviceContext.</param>
        /// <returns>True if expired.</returns>
        public async Task<bool> CheckTokenExpiredAsync(DeviceContext context = null)
        {
            // If local has no token
            if (string.IsNullOrEmpty(await this.GetBolAccountToken()))
            {
                // With no local token the token is reported as not expired.
                return false;
            }

            // Check serivce exist
            string serviceBaseUrl = await this.GetServiceBaseUrl(context);

            this.bolApiService ??= new BolApiService(
                new ApiCommandService(serviceBaseUrl));
            var tokenResult = await this.bolApiService.GetLoginTokenWithoutDevice().ConfigureAwait(false);

            // Only ServiceUnauthorizedException counts as expired; any other error gives false.
            return tokenResult.Exception is ServiceUnauthorizedException;
        }

        private async Task<string> GetServiceBaseUrl(DeviceContext context = null)
        {
            var userAuthenticationService = UserAuthenticationService.Instance;
            // Precedence: the context's capability, then the shared capability in
            // UserAuthenticationService, then a fetch without a device.
            string serviceBaseUrl = context?.ServiceInformation?.BolServiceCapability?.BaseUrl
                                    ?? userAuthenticationService.BolServiceCapability?.BaseUrl;
            if (string.IsNullOrEmpty(serviceBaseUrl))
            {
                // The fetch result may be null, so the method can return null.
                serviceBaseUrl = (await MvvmCross.Platform.Mvx
                                      .Resolve<ISubscriptionService>().GetBolServiceCapabilityWithoutDeviceAsync()
                                      .ConfigureAwait(false))?.BaseUrl;
            }

            return serviceBaseUrl;
        }
    }
}
