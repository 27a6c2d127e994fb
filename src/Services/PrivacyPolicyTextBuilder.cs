/*
 * Builds the privacy policy text: the localized title, a line break, then the given date.
 */
using System;
using System.Globalization;
using Elravo.UI.Core.Services;

namespace Elravo.UI.Wpf.Services
{
    /// <summary>
    /// 使用許諾画面に出すプライバシーポリシーの本文
    /// </summary>
    public static class PrivacyPolicyTextBuilder
    {
        /// <summary>現在のプライバシーポリシーの最終更新日</summary>
        public static readonly DateTime LastUpdated = new DateTime(2021, 1, 1);

        /// <summary>
        /// 見出しと最終更新日 (表示言語の日付書式) からなる本文
        /// </summary>
        public static string Build(IDisplayStringService displayStringService, DateTime lastUpdated)
        {
            // The "d" short date pattern follows CurrentUICulture, for example month/day/year
            // under en-US. The date comes from the lastUpdated argument, not from LastUpdated.
            return displayStringService.GetString("APP_COMMON_PRIVACYPOLICY_TITLE")
                + Environment.NewLine
                + lastUpdated.ToString("d", CultureInfo.CurrentUICulture);
        }
    }
}
