using Elravo.UI.Core.Services;
using Elravo.UI.Wpf.Properties;
using System.Threading;

namespace Elravo.UI.Wpf.Services
{
    /// <summary>
    /// 文字列取得サービス
    /// </summary>
    public class DisplayStringService : IDisplayStringService
    {
        /// <summary>
        /// リソースから文字列を取得する
        /// ノルウェー語 (nn / nb) の場合は UI カルチャを no に切り替える
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public string GetString(string key)
        {
            // The Norwegian variants nn and nb both switch the thread's UI culture to the neutral
            // "no" culture, and the change persists on the thread after this call returns.
            var language = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName;
            if (language == "nn" || language == "nb")
            {
                Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("no");
            }
            // The lookup uses Resources.Culture, not the thread culture, so the switch above takes
            // effect only when Resources.Culture is null.
            return Resources.ResourceManager.GetString(key, Resources.Culture);
        }
    }
}
