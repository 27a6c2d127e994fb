/*
 * Reads the region and UI language from the operating system's current settings. It derives two
 * area checks by comparing the region code with the constants in Region.
 */
using System.Globalization;
using System.Linq;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// 地域・言語の情報 (OS の地域設定から取得)
    /// </summary>
    public class LocalizeService : ILocalizeService
    {
        public string GetCurrentRegion()
        {
            return RegionInfo.CurrentRegion.TwoLetterISORegionName;
        }

        public string GetCurrentLanguage()
        {
            // Gives a short code such as "ja", while GetCurrentUILanguage returns the full culture
            // name such as "ja-JP".
            return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
        }

        public string GetCurrentUILanguage()
        {
            return CultureInfo.CurrentUICulture.Name;
        }

        /// <summary>
        /// 米国とカナダはインチ表記
        /// </summary>
        public bool IsInchNotationArea()
        {
            var region = GetCurrentRegion();
            // An exact string comparison against codes such as "US" and "CA".
            return region == Region.US || region == Region.Canada;
        }
    

        /// <summary>
        /// ヨーロッパ経済領域の国、英国とスイス
        /// </summary>
        public bool IsEuropeanArea()
        {
            return Region.Europe.Contains(GetCurrentRegion());
        }
    }
}
