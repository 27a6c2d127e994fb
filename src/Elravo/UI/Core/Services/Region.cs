/*
 * ISO two-letter region codes, compared with GetCurrentRegion in LocalizeService for the inch
 * notation check and the European area check.
 */
namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// ILocalizeService.GetCurrentRegion が返す地域コード
    /// </summary>
    public static class Region
    {
        public const string US = "US";
        public const string Canada = "CA";

        /// <summary>ヨーロッパ経済領域の国、英国とスイス</summary>
        public static readonly string[] Europe =
        {
            "AT", "BE", "BG", "HR", "CY", "CZ", "DK", "EE", "FI", "FR", "DE", "GR", "HU", "IE", "IT", "LV", "LT", "LU",
            "MT", "NL", "PL", "PT", "RO", "SK", "SI", "ES", "SE", "IS", "LI", "NO", "GB", "CH",
        };
    }
}
