/*
 * Asks the support server whether a device model offers a supplies shop and caches the shop link
 * per model name. The cache is a static dictionary shared by all instances. GetOnlineShopURL
 * returns a URL for a model only after OnlineShopExists has returned Exist for that same name. The
 * URL then carries the device's model and serial number as tracking parameters.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading.Tasks;
using BolService.SSS;
using Elravo.Common.Descriptor.Device;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// 機種の消耗品のオンラインショップがあるかの結果
    /// </summary>
    public enum OnlineShopExistenceResult
    {
        Exist,
        NotExist,
        Failed,
    }

    /// <summary>
    /// 消耗品のオンラインショップ: サポートサーバーが機種の消耗品購入サービス(BuySupplies)として知らせるページ
    /// </summary>
    public class SupplyURLService
    {
        private const string BuySuppliesServiceName = "BuySupplies";

        /// <summary> 問い合わせた機種のショップ(機種名ごと) </summary>
        private static readonly ConcurrentDictionary<string, string> ShopUrls = new ConcurrentDictionary<string, string>();

        private readonly ILocalizeService localizeService;

        /// <summary> 問い合わせはサポートサーバーのクライアントが自分のプロキシで行う </summary>
        public SupplyURLService(ILocalizeService localizeService, IEnvironmentService environmentService)
        {
            this.localizeService = localizeService;
        }

        /// <summary>
        /// 機種のショップがあるかをサポートサーバーに問い合わせる(会社名を除いた機種名で)
        /// </summary>
        public async Task<OnlineShopExistenceResult> OnlineShopExists(string shortDeviceName)
        {
            // A missing or unparsable configuration name in the feature settings falls back to the
            // production server.
            if (!Enum.TryParse(ApplicationService.Instance.FeatureCustomizeSetting.SSSConfig, out Config config))
            {
                config = Config.Prod;
            }
            var language = localizeService.GetCurrentLanguage();
            // An empty code, or one that is not exactly two letters, is sent as "--". For example,
            // "ja" passes through and a three-letter code becomes "--". ConfigureAwait(false) lets
            // the rest run off the caller's context, which the concurrent dictionary tolerates.
            var response = await new ShenlongSupportServerService(config).GetServiceCapabilityResponseAsync(shortDeviceName, localizeService.GetCurrentRegion(),
                string.IsNullOrEmpty(language) || language.Length != 2 ? "--" : language).ConfigureAwait(false);
            if (response.ResultCode != ResultCode.Success)
            {
                return OnlineShopExistenceResult.Failed;
            }
            // Any missing level becomes null and is reported as NotExist rather than Failed. Only
            // the first capability whose ID is BuySupplies is read.
            var shop = response.Value?.Capabilities?.ServiceCapabilities?.FirstOrDefault(s => s.ID == BuySuppliesServiceName)?.Parameters?.LinkTo;
            if (string.IsNullOrEmpty(shop))
            {
                return OnlineShopExistenceResult.NotExist;
            }
            // Replaces any earlier link for the model. A later NotExist or Failed result leaves a
            // cached link in place.
            ShopUrls[shortDeviceName] = shop;
            return OnlineShopExistenceResult.Exist;
        }

        /// <summary>
        /// 機種のショップの URL(どの機種から来たかを添える)。まだ問い合わせていないか、なければ空
        /// </summary>
        public string GetOnlineShopURL(string shortDeviceName, DeviceInfoCapability deviceInfo)
        {
            // A null model name is looked up as the empty key, because ConcurrentDictionary throws
            // on null keys.
            return ShopUrls.TryGetValue(shortDeviceName ?? string.Empty, out var shop)
                ? WebTrackingURLService.AddWebTrackingInfo(shop, WebTrackingURLService.Prod2Key, WebTrackingURLService.SerialKey, deviceInfo)
                : string.Empty;
        }
    }
}
