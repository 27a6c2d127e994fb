/*
 * Declares an asynchronous check for a newer app, whose result wraps only a URL, and an Update
 * call that takes such a URL. Update's bExeIps parameter defaults to true.
 */
using System.Threading.Tasks;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// アプリケーション更新の確認結果 (更新があれば入手先のURL、なければ null)
    /// </summary>
    public class CheckUpdateResult
    {
        /// <summary>
        /// URL is get-only, so a result cannot change after it is built.
        /// </summary>
        public CheckUpdateResult(string url)
        {
            URL = url;
        }

        public string URL { get; }
    }

    /// <summary>
    /// アプリケーションの更新
    /// </summary>
    public interface IAppUpdateService
    {
        Task<CheckUpdateResult> CheckUpdateExists();

        void Update(string url, bool bExeIps = true);
    }
}
