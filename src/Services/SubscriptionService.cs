/*
 * Fetches service capability data for a device model from the server through
 * ShenlongSupportServerService, turns the response into three protobuf capability messages, and
 * caches their image bytes as PNG files. GetCapability retries GetCapabilityProc. That method
 * resolves config, region and language, makes one request, and runs three static converters over
 * the same response. A converter returns null when the request failed or when required fields are
 * missing, and only in the first case is the caller's previous ServiceInformation reused. Images
 * are downloaded by GetIconData during conversion, so the icon methods later only write bytes
 * already held in a capability, and the Bol converter also stores its result on the shared
 * UserAuthenticationService instance.
 */
using BolService.SSS;
using Google.ProtocolBuffers;
using MvvmCross.Platform;
using Elravo.Common.Descriptor.Device;
using Elravo.Common.Log;
using Elravo.Libraries.Common.Util;
using Elravo.UI.Core.Services;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;

namespace Elravo.UI.Wpf.Services
{
    /// <summary>
    /// SSSからデータの取得を行うサービスを提供します。
    /// </summary>
    public class SubscriptionService : ISubscriptionService
    {
        /// <summary>
        /// ID matched against ServiceCapabilities to find the entry that supplies titles,
        /// descriptions, pages and images for SubscriptionServiceCapability.
        /// </summary>
        internal const string LinkToProgramRegistration2 = "PC_LinkToProgramRegistration2";

        /// <summary>
        /// ID of a second service capability entry; only its BenefitPage is read, and it becomes
        /// NewBenefitPage.
        /// </summary>
        internal const string NewSubscriptionSupply = "ServiceSupplyVariety";

        /// <summary>
        /// ID of the service capability entry converted into BplusServiceCapability.
        /// </summary>
        internal const string BPlusService = "BplusService";

        internal const string ShenlongLinkToProgramRegistration = "LinkToProgramRegistration";
        internal const string OnlineFunctionsPlus = "OnlineFunctionsPlus";


        /// <summary>
        /// ID looked up in ApiCapabilities, not ServiceCapabilities, to find the URL and version
        /// parameters for BolServiceCapability.
        /// </summary>
        private const string BolApi = "BOL_API";

        /// <summary>
        /// Key selecting which entry of the Bplus Icons and Icons_Enroll maps gives the icon URL.
        /// </summary>
        private const string ApiName = "iprintscan";
        /// <summary>
        /// Passed to HttpService as its timeout for each image download in GetIconData.
        /// </summary>
        private const double GetIconAccessTimeout = 3000;

        /// <summary>
        /// Total number of attempts, not retries after the first: the counter runs from 0 through
        /// 4.
        /// </summary>
        private const int GetCapabilityRetryCount = 5;

        /// <summary>
        /// ローカライズサービス。
        /// </summary>
        private readonly ILocalizeService localizeService = Mvx.Resolve<ILocalizeService>();


        /// <summary>
        /// GetCapability を5回まで再試行する。
        /// すべて失敗した場合は null を返す。
        /// </summary>
        public async Task<ServiceInformation> GetCapability(DeviceInfoCapability deviceInfo, ServiceInformation currentServiceInformation)
        {
            // A null result and an exception both count as a failed attempt, and the next attempt
            // starts at once with no delay. Example: if attempts one and two throw and the third
            // returns information, that result is returned and attempts four and five never run.
            int attempt = 0;
            while (attempt < GetCapabilityRetryCount)
            {
                // Log writes in this class are started and not awaited, so the request does not
                // wait for logging.
                LogOutput.LogWriteAsync(LogOutput.Event.Debug, $"GetCapability retry attempt {attempt + 1} / {GetCapabilityRetryCount}").ConfigureAwait(false);
                try
                {
                    var ret = await this.GetCapabilityProc(deviceInfo, currentServiceInformation).ConfigureAwait(false);
                    if (ret != null)
                    {
                        return ret;
                    }
                }
                catch (Exception ex)
                {
                    // The exception is swallowed so the loop continues; after the fifth failure
                    // the caller gets null rather than an exception.
                    LogOutput.LogWriteAsync(LogOutput.Event.Debug, "GetCapability retry attempt is failed " + ex.Message, 1, null, LogOutput.ObjectContainer(ex)).ConfigureAwait(false);
                }
                attempt++;
            }
            LogOutput.LogWriteAsync(LogOutput.Event.Debug, $"GetCapability retry all attempts are failed, return null").ConfigureAwait(false);
            // Every failure path ends here, so callers of GetCapability must handle null.
            return null;
        }

        /// <summary>
        /// サービス情報を取得します。
        /// </summary>
        /// <param name="deviceInfo">デバイス情報</param>
        /// <returns>サービス情報</returns>
        public async Task<ServiceInformation> GetCapabilityProc(DeviceInfoCapability deviceInfo, ServiceInformation currentServiceInformation)
        {
            LogOutput.LogWriteAsync(LogOutput.Event.Start, $"SubscriptionService.GetCapability Start").ConfigureAwait(false);
            try
            {
                Config config;
                // The SSSConfig setting text is parsed by enum name into Config; an unrecognised
                // or empty value selects Config.Prod.
                if (!Enum.TryParse(ApplicationService.Instance.FeatureCustomizeSetting.SSSConfig, out config))
                {
                    // コンバートできない場合は既存仕様通りPROD環境として扱う
                    config = Config.Prod;
                }
                var region = this.localizeService.GetCurrentRegion();
                var language = this.localizeService.GetCurrentLanguage();
                // Only a two-character language code is sent. For example, "ja" passes unchanged,
                // while "zh-TW", an empty string or null becomes "--".
                if (string.IsNullOrEmpty(language) || (language.Length != 2))
                {
                    // 設定が取得できない場合はデフォルト指定
                    language = "--";
                }
                // One request per call. The model name is percent-escaped with
                // Uri.EscapeDataString (a space becomes %20) and sent with region and language.
                var res = await new ShenlongSupportServerService(config).GetServiceCapabilityResponseAsync(Uri.EscapeDataString(deviceInfo.ModelName), region, language).ConfigureAwait(false);
                LogOutput.LogWriteAsync(LogOutput.Event.Debug, $"GetServiceCapabilityResponseAsync result {res}", 1, null, LogOutput.ObjectContainer(res)).ConfigureAwait(false);
                // All three converters read the same response. The subscription and Bplus
                // converters also download images, so this step can make several further network
                // requests.
                var bolCapability = SubscriptionService.ConvertToElravoBolServiceCapability(res);
                var capability = await SubscriptionService.ConvertToElravoSubscriptionServiceCapability(res).ConfigureAwait(false);
                var bPlusServiceCapability = await SubscriptionService.ConvertToElravoBPlusServiceCapability(res).ConfigureAwait(false);
                var serviceInformationBuilder = ServiceInformation.CreateBuilder();
                // UpdatedDate is the current UTC time written as text in yyyy-MM-ddTHH:mm:ssZ
                // form.
                serviceInformationBuilder.SetUpdatedDate(DateTime.UtcNow.ToString("yyyy-MM-dd'T'HH:mm:ss'Z'"));
                // A converted value is used when present. If the converter returned null because
                // the request failed, the previous BolServiceCapability from
                // currentServiceInformation is carried over, so a network failure does not erase
                // known data. If the request succeeded but required fields were missing, the field
                // is left unset and the capability drops out of the result.
                if (bolCapability != null)
                {
                    serviceInformationBuilder.SetBolServiceCapability(bolCapability);
                }
                else
                {
                    if (res.ResultCode != ResultCode.Success || res.Value == null)
                    {
                        // 通信エラーの場合はこれまで取得した値にフォールバックしてください
                        if (currentServiceInformation?.HasBolServiceCapability == true)
                        {
                            serviceInformationBuilder.SetBolServiceCapability(currentServiceInformation.BolServiceCapability);
                        }
                    }
                }

                // Same three-way rule as the Bol block, applied to the subscription capability.
                if (capability != null)
                {
                    serviceInformationBuilder.SetSubscriptionServiceCapability(capability);
                }
                else
                {
                    if (res.ResultCode != ResultCode.Success || res.Value == null)
                    {
                        // 通信エラーの場合はこれまで取得した値にフォールバックしてください
                        if (currentServiceInformation?.HasSubscriptionServiceCapability == true)
                        {
                            serviceInformationBuilder.SetSubscriptionServiceCapability(currentServiceInformation.SubscriptionServiceCapability);
                        }
                    }
                }

                // Same three-way rule, applied to the Bplus capability.
                if (bPlusServiceCapability != null)
                {
                    serviceInformationBuilder.SetBplusServiceCapability(bPlusServiceCapability);
                }
                else
                {
                    if (res.ResultCode != ResultCode.Success || res.Value == null)
                    {
                        // 通信エラーの場合はこれまで取得した値にフォールバックしてください
                        if (currentServiceInformation?.HasBplusServiceCapability == true)
                        {
                            serviceInformationBuilder.SetBplusServiceCapability(currentServiceInformation.BplusServiceCapability);
                        }
                    }
                }

                // BuildPartial skips the required-field check that Build performs, so a
                // ServiceInformation holding none of the three capabilities can still be returned.
                var ret = serviceInformationBuilder.BuildPartial();
                LogOutput.LogWriteAsync(LogOutput.Event.End, $"SubscriptionService.GetCapability End", 1, null, LogOutput.ObjectContainer(ret, res)).ConfigureAwait(false);
                return ret;
            }
            catch (Exception ex)
            {
                LogOutput.LogWriteAsync(LogOutput.Event.Error, "SubscriptionService.GetCapability Exception , return null [" + ex.Message + "]", 8, null, LogOutput.ObjectContainer(ex)).ConfigureAwait(false);
                // Rethrown after logging so that GetCapability counts this as a failed attempt and
                // tries again.
                throw;
            }
        }

        /// <summary>
        /// サービスアイコンファイルパスを取得します。
        /// </summary>
        /// <param name="deviceInfo">デバイス情報</param>
        /// <param name="capability">サービス情報</param>
        /// <returns>サービスアイコンファイルパス</returns>
        public string GetSubscriptionServiceIcon(DeviceInfoCapability deviceInfo, SubscriptionServiceCapability capability)
        {
            // The cache file is named after the device UniqueId plus ".png" in the service icon
            // directory, giving one file per device.
            string iconPath = Path.Combine(DataStoreServiceUtil.GetServiceIconDirectory(Mvx.Resolve<IDataStoreService>()).Path, deviceInfo.UniqueId + ".png");

            // SSSからダウンロードする必要があるか確認する。
            if (File.Exists(iconPath))
            {
                // An existing file is returned as it is and never rewritten, so a changed icon in
                // a newer capability does not replace it while the file exists.
                return iconPath;
            }

            try
            {
                // These bytes were downloaded earlier during GetCapabilityProc, and nothing is
                // fetched here. Any failure, such as a null capability or a file write error,
                // lands in the catch.
                var iconBytes = capability.ServiceIconData.ToByteArray();
                // FileMode.Create creates the file or truncates an existing one before writing.
                using (FileStream fs = new FileStream(iconPath, FileMode.Create))
                {
                    fs.Write(iconBytes, 0, iconBytes.Length);
                    return iconPath;
                }
            }
            catch
            {
                // An empty string, not null, tells callers that no icon path is available.
                return string.Empty;
            }
        }

        /// <summary>
        /// サービスアイコンファイルパスを取得します。
        /// </summary>
        /// <param name="deviceInfo">デバイス情報</param>
        /// <param name="capability">サービス情報</param>
        /// <returns>サービスアイコンファイルパス</returns>
        public string GetBplusServiceIcon(DeviceInfoCapability deviceInfo, BplusServiceCapability capability)
        {
            var directoryEntry = DataStoreServiceUtil.GetServiceIconDirectory(Mvx.Resolve<IDataStoreService>());
            var isEnrolled = UserAuthenticationService.Instance.IsEnrollBPlus;
            // The file name depends on the enrollment state: UniqueId plus "_BplusEnroll.png" when
            // enrolled and "_Bplus.png" otherwise. Each state therefore has its own cached file,
            // and switching state picks the other file instead of reusing the wrong image.
            string iconPath = Path.Combine(directoryEntry.Path, deviceInfo.UniqueId + (isEnrolled ? "_BplusEnroll" : "_Bplus") + ".png");

            // SSSからダウンロードする必要があるか確認する。
            if (File.Exists(iconPath))
            {
                return iconPath;
            }

            try
            {
                // Chooses IconDataEnroll or IconData to match the file name chosen above; the
                // Bplus converter requires both, so either is present in a converted capability.
                var iconBytes = (isEnrolled ? capability.IconDataEnroll : capability.IconData).ToByteArray();
                using (FileStream fs = new FileStream(iconPath, FileMode.Create))
                {
                    fs.Write(iconBytes, 0, iconBytes.Length);
                    return iconPath;
                }
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// サービス説明アイコンファイルパスを取得します。
        /// </summary>
        /// <param name="deviceInfo">デバイス情報</param>
        /// <param name="capability">サービス情報</param>
        /// <returns>サービス説明アイコンファイルパス</returns>
        public string GetServiceIntroductionIcon(DeviceInfoCapability deviceInfo, SubscriptionServiceCapability capability)
        {
            // Uses the same write-once caching as GetSubscriptionServiceIcon, with
            // ServiceIntroductionIllustration and the "_Introduction.png" name. The language-aware
            // overload writes to this same path.
            string iconPath = Path.Combine(DataStoreServiceUtil.GetServiceIconDirectory(Mvx.Resolve<IDataStoreService>()).Path, deviceInfo.UniqueId + "_Introduction.png");

            // SSSからダウンロードする必要があるか確認する。
            if (File.Exists(iconPath))
            {
                return iconPath;
            }

            try
            {
                var iconBytes = capability.ServiceIntroductionIllustration.ToByteArray();
                using (FileStream fs = new FileStream(iconPath, FileMode.Create))
                {
                    fs.Write(iconBytes, 0, iconBytes.Length);
                    return iconPath;
                }
            }
            catch
            {
                return string.Empty;
            }
        }
        /// <summary>
        /// Picks the illustration by language and rewrites the file on every call, with no
        /// existence check, so a language change takes effect. Because the other overload uses the
        /// same path, whichever ran last decides the file's content.
        /// </summary>
        public string GetServiceIntroductionIcon(DeviceInfoCapability deviceInfo, SubscriptionServiceCapability capability, string lang)
        {
            string iconPath = Path.Combine(DataStoreServiceUtil.GetServiceIconDirectory(Mvx.Resolve<IDataStoreService>()).Path, deviceInfo.UniqueId + "_Introduction.png");
            try
            {
                byte[] iconBytes;
                // With a non-empty per-language list, lang is tried first and then
                // DefaultLanguage. For example, with entries "en" and "ja", DefaultLanguage "en"
                // and lang "fr", the "en" image is used. If neither key exists, the bytes stay
                // null and an empty string is returned; an empty list falls back to the single
                // ServiceIntroductionIllustration.
                if (capability.ServiceIntroductionIllustrationsList.Any())
                {

                    iconBytes = capability.ServiceIntroductionIllustrationsList.FirstOrDefault(t => t.Key == lang)?.Value.ToByteArray();
                    if (iconBytes == null)
                    {
                        iconBytes = capability.ServiceIntroductionIllustrationsList.FirstOrDefault(t => t.Key == capability.DefaultLanguage)?.Value.ToByteArray();
                    }
                }
                else
                {

                    iconBytes = capability.ServiceIntroductionIllustration.ToByteArray();
                }
                if (iconBytes == null)
                {
                    return string.Empty;
                }

                using (FileStream fs = new FileStream(iconPath, FileMode.Create))
                {
                    fs.Write(iconBytes, 0, iconBytes.Length);
                    return iconPath;
                }
            }
            catch
            {
                // After a failure, a file written by an earlier call is still offered, so a write
                // error does not hide a previous illustration.
                return File.Exists(iconPath) ? iconPath : string.Empty;
            }
        }


        public string GetServiceBannerIcon(DeviceInfoCapability deviceInfo, SubscriptionServiceCapability capability, string lang)
        {
            // The banner cache uses the "_BasketIn.png" name and is rewritten on every call, like
            // the language-aware introduction overload.
            string iconPath = Path.Combine(DataStoreServiceUtil.GetServiceIconDirectory(Mvx.Resolve<IDataStoreService>()).Path, deviceInfo.UniqueId + "_BasketIn.png");

            try
            {
                // Tries lang, then DefaultLanguage. If neither key exists or the list is null,
                // iconBytes stays null and no file is written.
                var iconBytes = capability.ServiceBannerImagesList?.FirstOrDefault(t => t.Key == lang)?.Value.ToByteArray() ?? capability.ServiceBannerImagesList?.FirstOrDefault(t => t.Key == capability.DefaultLanguage)?.Value.ToByteArray() ?? null;
                if (iconBytes == null)
                {
                    return string.Empty;
                }

                using (FileStream fs = new FileStream(iconPath, FileMode.Create))
                {
                    fs.Write(iconBytes, 0, iconBytes.Length);
                    return iconPath;
                }
            }
            catch
            {
                // As in the introduction overload, an existing file is still returned after a
                // failure.
                return File.Exists(iconPath) ? iconPath : string.Empty;
            }
        }

        /// <summary>
        /// Builds SubscriptionServiceCapability from the LinkToProgramRegistration2 entry. It
        /// returns null when the request failed or when any required piece is missing.
        /// </summary>
        private static async Task<SubscriptionServiceCapability> ConvertToElravoSubscriptionServiceCapability(ServiceResult<ServiceCapabilityResponse> result)
        {
            // This early null on a failed request is the case GetCapabilityProc checks before
            // falling back to earlier data.
            if (result.ResultCode != ResultCode.Success || result.Value == null)
            {
                return null;
            }

            // If Capabilities is null or no entry has the ID, the entry variable is null, every
            // value read below is null, and the checks that follow return null.
            var linkToProgramRegistrationCapability = result.Value.Capabilities?.ServiceCapabilities.FirstOrDefault(s => s.ID == LinkToProgramRegistration2);
            var newSubscriptionService = result.Value.Capabilities?.ServiceCapabilities.FirstOrDefault(s => s.ID == NewSubscriptionSupply);
            var defaultLang = linkToProgramRegistrationCapability?.Parameters.DefaultLanguage;
            var titles = linkToProgramRegistrationCapability?.Parameters.ServiceTitles;
            var descriptions = linkToProgramRegistrationCapability?.Parameters.ServiceDescriptions;
            var redirectPage = linkToProgramRegistrationCapability?.Parameters.RedirectPage;
            var benefitPage = linkToProgramRegistrationCapability?.Parameters.BenefitPage;
            var learnMorePage = linkToProgramRegistrationCapability?.Parameters.LinkTo;
            var newBenefitPage = newSubscriptionService?.Parameters.BenefitPage;
            // Both images are downloaded before any required field is checked, so a response that
            // lacks titles still causes these requests.
            var icon = await GetIconData(linkToProgramRegistrationCapability?.Parameters.SquareIcon).ConfigureAwait(false);
            var introductionIcon = await GetIconData(linkToProgramRegistrationCapability?.Parameters.ServiceIntroductionIllustration).ConfigureAwait(false);
            var introductionTitles = linkToProgramRegistrationCapability?.Parameters.ServiceIntroductionTitles;
            var introductionDescriptions = linkToProgramRegistrationCapability?.Parameters.ServiceIntroductionDescriptions;
            var introductionIllusts = linkToProgramRegistrationCapability?.Parameters.ServiceIntroductionIllustrations;
            var serviceBannerImages = linkToProgramRegistrationCapability?.Parameters.ServiceBannerImage;
            var subscriptionBenefitPage = linkToProgramRegistrationCapability?.Parameters.SubscriptionBenefitPage;
            // SSSのサービス情報から、ServiceInformationに必要な情報をビルドする。
            // 必須情報がない場合はnullで返す。
            var isTitleAvailable = titles?.Count > 0;
            var isDescriptionsAvailable = descriptions?.Count > 0;
            var isRedirectAvailable = !string.IsNullOrEmpty(redirectPage);
            var isDefaultLangAvailable = !string.IsNullOrEmpty(defaultLang);
            // Requires at least one title and one description, a redirect page and a default
            // language before images are considered.
            if (isTitleAvailable && isDescriptionsAvailable && isRedirectAvailable && isDefaultLangAvailable)
            {
                // アイコンがない場合はnullで返す。
                if (icon != null && icon.Any() && ((introductionIcon != null && introductionIcon.Any()) || introductionIllusts?.Count > 0))
                {
                    // サービス説明がない場合はnullで返す。
                    var isIntroductionTitlesAvailable = introductionTitles?.Count > 0;
                    // The image check above accepts either the single introduction illustration or
                    // a non-empty per-language map. The map is counted by entries, so it passes
                    // even if every per-language download later yields nothing.
                    var isIntroductionDescriptionsAvailable = introductionDescriptions?.Count > 0;
                    if (isIntroductionTitlesAvailable && isIntroductionDescriptionsAvailable)
                    {
                        // Text maps are copied pair by pair in the server's order; keys are taken
                        // as given, so duplicate keys are kept.
                        var builder = SubscriptionServiceCapability.CreateBuilder();
                        foreach (var title in titles)
                        {
                            builder.AddServiceTitles(SubscriptionServiceCapability.Types.StringDictionary.CreateBuilder().SetKey(title.Key).SetValue(title.Value));
                        }
                        foreach (var description in descriptions)
                        {
                            builder.AddServiceDescriptions(SubscriptionServiceCapability.Types.StringDictionary.CreateBuilder().SetKey(description.Key).SetValue(description.Value));
                        }
                        foreach (var title in introductionTitles)
                        {
                            builder.AddServiceIntroductionTitles(SubscriptionServiceCapability.Types.StringDictionary.CreateBuilder().SetKey(title.Key).SetValue(title.Value));
                        }
                        foreach (var description in introductionDescriptions)
                        {
                            builder.AddServiceIntroductionDescriptions(SubscriptionServiceCapability.Types.StringDictionary.CreateBuilder().SetKey(description.Key).SetValue(description.Value));
                        }
                        if (introductionIllusts != null)
                        {
                            foreach (var illustration in introductionIllusts)
                            {
                                // Each per-language illustration is downloaded in turn. Entries
                                // whose download gives null or no bytes are left out rather than
                                // added empty.
                                var illustrationIcon = await GetIconData(illustration.Value).ConfigureAwait(false);
                                if (illustrationIcon != null && illustrationIcon.Any())
                                {
                                    builder.AddServiceIntroductionIllustrations(SubscriptionServiceCapability.Types.BytesDictionary.CreateBuilder().SetKey(illustration.Key).SetValue(ByteString.CopyFrom(illustrationIcon)));
                                }
                            }
                        }
                        // Banner images follow the same per-language download and skip rule, and
                        // none are required.
                        if (serviceBannerImages != null && serviceBannerImages.Count > 0)
                        {
                            foreach (var illustration in serviceBannerImages)
                            {
                                var illustrationIcon = await GetIconData(illustration.Value).ConfigureAwait(false);
                                if (illustrationIcon != null && illustrationIcon.Any())
                                {
                                    builder.AddServiceBannerImages(SubscriptionServiceCapability.Types.BytesDictionary.CreateBuilder().SetKey(illustration.Key).SetValue(ByteString.CopyFrom(illustrationIcon)));
                                }
                            }
                        }

                        builder.SetDefaultLanguage(defaultLang);
                        builder.SetServiceRedirectUrl(redirectPage);
                        // icon is known to be non-empty here because of the check above.
                        builder.SetServiceIconData(ByteString.CopyFrom(icon));
                        // The single introduction illustration is optional when the per-language
                        // map satisfied the check, so it is set only if it was downloaded.
                        if (introductionIcon != null)
                        {
                            builder.SetServiceIntroductionIllustration(ByteString.CopyFrom(introductionIcon));
                        }

                        // Optional pages are set only when non-empty, otherwise the field stays
                        // unset. The learn-more page comes from the LinkTo parameter, and the new
                        // benefit page comes from the NewSubscriptionSupply entry.
                        if (!string.IsNullOrEmpty(benefitPage))
                        {
                            builder.SetBenefitPage(benefitPage);
                        }
                        if (!string.IsNullOrEmpty(learnMorePage))
                        {
                            builder.SetLearnMorePage(learnMorePage);
                        }
                        if (!string.IsNullOrEmpty(newBenefitPage))
                        {
                            builder.SetNewBenefitPage(newBenefitPage);
                        }
                        if (!string.IsNullOrEmpty(subscriptionBenefitPage))
                        {
                            builder.SetSubscriptionBenefitPage(subscriptionBenefitPage);
                        }



                        return builder.BuildPartial();
                    }
                }
            }

            return null;
        }
        /// <summary>
        /// Builds BplusServiceCapability from the BplusService entry, and returns null when the
        /// request failed or any required piece is missing.
        /// </summary>
        private static async Task<BplusServiceCapability> ConvertToElravoBPlusServiceCapability(ServiceResult<ServiceCapabilityResponse> result)
        {
            if (result.ResultCode != ResultCode.Success || result.Value == null)
            {
                return null;
            }

            var bplusServiceCapability = result.Value.Capabilities?.ServiceCapabilities.FirstOrDefault(s => s.ID == BPlusService);
            var defaultLanguage = bplusServiceCapability?.Parameters.DefaultLanguage;
            var bplusBenefitPageUrl = bplusServiceCapability?.Parameters.BenefitPage;
            // Icon URLs come from the Icons and Icons_Enroll entries keyed by ApiName. Both are
            // downloaded before the required fields are checked.
            var bplusIcon = await GetIconData(bplusServiceCapability?.Parameters.Icons.FirstOrDefault(a => a.Key == SubscriptionService.ApiName).Value);
            var bplusIconEnroll = await GetIconData(bplusServiceCapability?.Parameters.Icons_Enroll.FirstOrDefault(a => a.Key == SubscriptionService.ApiName).Value);
            var titles = bplusServiceCapability?.Parameters.Captions;
            var titlesEnroll = bplusServiceCapability?.Parameters.CaptionsEnroll;
            var descriptions = bplusServiceCapability?.Parameters.ServiceDescriptions;
            var descriptionsEnroll = bplusServiceCapability?.Parameters.ServiceDescriptionsEnroll;
            var enrollUrl = bplusServiceCapability?.Parameters.EnrollPage;
            var redirectUrl = bplusServiceCapability?.Parameters.RedirectPage;
            var oneBenefitPageUrl = bplusServiceCapability?.Parameters.OneBenefitPage;
            // SSSのサービス情報から、ServiceInformationに必要な情報をビルドする。
            // 必須情報がない場合はnullで返す。
            if (!string.IsNullOrEmpty(defaultLanguage)
          && !string.IsNullOrEmpty(bplusBenefitPageUrl)
          && !string.IsNullOrEmpty(enrollUrl) && !string.IsNullOrEmpty(redirectUrl)
          && bplusIcon != null && bplusIcon.Any()
          && bplusIconEnroll != null && bplusIconEnroll.Any()
          && titles?.Count > 0
          && titlesEnroll?.Count > 0
          && descriptions?.Count > 0
          && descriptionsEnroll?.Count > 0)
            {
                // Reached only when the default language, benefit, enroll and redirect URLs, both
                // non-empty icons and all four text maps are present; if any one is missing, null
                // is returned.
                var builder = BplusServiceCapability.CreateBuilder();
                foreach (var title in titles)
                {
                    builder.AddTitles(BplusServiceCapability.Types.StringDictionary.CreateBuilder().SetKey(title.Key).SetValue(title.Value));
                }
                foreach (var titleEnroll in titlesEnroll)
                {
                    builder.AddTitlesEnroll(BplusServiceCapability.Types.StringDictionary.CreateBuilder().SetKey(titleEnroll.Key).SetValue(titleEnroll.Value));
                }
                foreach (var description in descriptions)
                {
                    builder.AddDescriptions(BplusServiceCapability.Types.StringDictionary.CreateBuilder().SetKey(description.Key).SetValue(description.Value));
                }
                foreach (var descriptionEnroll in descriptionsEnroll)
                {
                    builder.AddDescriptionsEnroll(BplusServiceCapability.Types.StringDictionary.CreateBuilder().SetKey(descriptionEnroll.Key).SetValue(descriptionEnroll.Value));
                }
                builder.SetDefaultLanguage(defaultLanguage);
                builder.SetBenefitUrl(bplusBenefitPageUrl);
                builder.SetRedirectUrl(redirectUrl);
                builder.SetEnrollUrl(enrollUrl);
                builder.SetIconData(ByteString.CopyFrom(bplusIcon));
                builder.SetIconDataEnroll(ByteString.CopyFrom(bplusIconEnroll));
                // OneBenefitUrl is the only optional field of this capability.
                if (!string.IsNullOrEmpty(oneBenefitPageUrl))
                {
                    builder.SetOneBenefitUrl(oneBenefitPageUrl);
                }
                return builder.BuildPartial();
            }

            return null;
        }

        /// <summary>
        /// Reads ApiCapabilities, unlike the other two converters, and downloads nothing, which is
        /// why it runs synchronously.
        /// </summary>
        private static Elravo.Common.Descriptor.Device.BolServiceCapability ConvertToElravoBolServiceCapability(ServiceResult<ServiceCapabilityResponse> result)
        {
            if (result.ResultCode != ResultCode.Success || result.Value == null)
            {
                // 通信に失敗した場合
                return null;
            }

            var onlineFunctionsPlus = result.Value.Capabilities?.ApiCapabilities.FirstOrDefault(a => a.ID == BolApi);

            var baseUrl = onlineFunctionsPlus?.Parameters.BaseUrl;
            var loginUrl = onlineFunctionsPlus?.Parameters.LoginUrl;
            var accountUrl = onlineFunctionsPlus?.Parameters.AccountUrl;
            var version = onlineFunctionsPlus?.Parameters.Version;
            // CapabilitiesVersion and SalesCompany come from the response root, not from the API
            // entry, so they are read even when that entry is absent.
            var capabilitiesVersion = result.Value.CapabilitiesVersion;
            var salesCompany = result.Value.SalesCompany;
            var availables = onlineFunctionsPlus?.Parameters.ServiceAvailable;

            // Base URL, login URL and version are required. Account URL, capabilities version,
            // sales company and availability flags are optional.
            if (!string.IsNullOrEmpty(baseUrl) && !string.IsNullOrEmpty(loginUrl) && !string.IsNullOrEmpty(version))
            {
                // ServiceInformationへ登録するための情報を設定する。
                // 必要な情報が無い場合はnullを返します。
                var builder = Elravo.Common.Descriptor.Device.BolServiceCapability.CreateBuilder();
                builder.SetBaseUrl(baseUrl);
                builder.SetLoginUrl(loginUrl);
                builder.SetApiVersion(version);

                if (!string.IsNullOrEmpty(accountUrl))
                {
                    // The account URL is stored in the LogoutUrl field.
                    builder.SetLogoutUrl(accountUrl);
                }
                if (!string.IsNullOrEmpty(capabilitiesVersion))
                {
                    builder.SetCapabilitiesVersion(capabilitiesVersion);
                }
                if (!string.IsNullOrEmpty(salesCompany))
                {
                    builder.SetSalesCompany(salesCompany);
                }

                if (availables != null)
                {
                    // AddRangeServiceAvailable appends the whole array. The loop then writes each
                    // element back at its index, skipping any index at or past the builder's
                    // count.
                    builder.AddRangeServiceAvailable(availables);
                    for (int index = 0; index < availables.Length; ++index)
                    {
                        if (index < builder.ServiceAvailableCount)
                        {
                            builder.SetServiceAvailable(index, availables[index]);
                        }
                    }
                }
                var ret = builder.BuildPartial();
                // Every successful conversion, from GetCapabilityProc or
                // GetBolServiceCapabilityWithoutDeviceAsync, replaces the shared value on
                // UserAuthenticationService. A null result leaves the earlier value in place.
                UserAuthenticationService.Instance.BolServiceCapability = ret;

                return ret;
            }

            return null;
        }

        /// <summary>
        /// Fetches only the Bol capability without a real device, using the same config and
        /// language rules as GetCapabilityProc. There is no retry or catch here, so an exception
        /// from the request reaches the caller.
        /// </summary>
        public async Task<Elravo.Common.Descriptor.Device.BolServiceCapability> GetBolServiceCapabilityWithoutDeviceAsync()
        {
            Config config;
            if (!Enum.TryParse(ApplicationService.Instance.FeatureCustomizeSetting.SSSConfig, out config))
            {
                // コンバートできない場合は既存仕様通りPROD環境として扱う
                config = Config.Prod;
            }
            var region = this.localizeService.GetCurrentRegion();
            var language = this.localizeService.GetCurrentLanguage();
            if (string.IsNullOrEmpty(language) || (language.Length != 2))
            {
                // 設定が取得できない場合はデフォルト指定
                language = "--";
            }
            // "dummy" is sent as the model name, and only the API capability part of the response
            // is used.
            var res = await new ShenlongSupportServerService(config).GetServiceCapabilityResponseAsync(Uri.EscapeDataString("dummy"), region, language).ConfigureAwait(false);
            var ret = SubscriptionService.ConvertToElravoBolServiceCapability(res);
            // The flag is set even when the conversion returned null, but it stays unset if the
            // request threw.
            UserAuthenticationService.Instance.IsBolServiceCapabilityAccessed = true;
            return ret;
        }

        /// <summary>
        /// Downloads one image URL into a byte array. A null or empty URL and a null stream both
        /// give null, which the converters treat as a missing image.
        /// </summary>
        private static async Task<byte[]> GetIconData(string iconUrl)
        {
            if (string.IsNullOrEmpty(iconUrl))
            {
                return null;
            }

            // Requests go through the system proxy and authenticate with the current user's
            // default network credentials.
            var proxy = WebRequest.GetSystemWebProxy();
            proxy.Credentials = CredentialCache.DefaultNetworkCredentials;

            using (var result = await new HttpService(GetIconAccessTimeout, proxy).GetStream(iconUrl).ConfigureAwait(false))
            {
                if (result.Value == null)
                {
                    return null;
                }

                using (var ms = new MemoryStream())
                {
                    // The response stream is read to its end into memory and returned as one
                    // array.
                    await result.Value.CopyToAsync(ms).ConfigureAwait(false);
                    return ms.ToArray();
                }
            }
        }       
    }
}
