namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// 地域・言語の情報
    /// </summary>
    public interface ILocalizeService
    {
        /// <summary>現在の地域 (二文字の国コード: "US", "CA", ...)</summary>
        string GetCurrentRegion();

        /// <summary>現在の言語 (二文字の言語コード: "en", "ja", ...)</summary>
        string GetCurrentLanguage();

        /// <summary>画面の言語 (言語と地域: "en-US", "ja-JP", ...)</summary>
        string GetCurrentUILanguage();

        /// <summary>長さをインチで表示する地域か</summary>
        bool IsInchNotationArea();

        /// <summary>ヨーロッパの地域か</summary>
        bool IsEuropeanArea();
    }
}
