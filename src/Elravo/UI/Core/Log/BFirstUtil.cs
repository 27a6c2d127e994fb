using System.Collections.Generic;

namespace Elravo.UI.Core.Log
{
    /// <summary>
    /// 利用記録(B-First)の項目を作る
    /// </summary>
    public static class BFirstUtil
    {
        /// <summary>
        /// アプリケーション更新の記録: 更新プログラム、そのバージョン、終了コード
        /// </summary>
        public static IDictionary<string, string> CreateUpdateDictionary(string updaterPath, string updaterVersion, string returnCode)
        {
            return new Dictionary<string, string>
            {
                { "Event", "Update" },
                { "Updater", updaterPath },
                { "UpdaterVersion", updaterVersion },
                { "ReturnCode", returnCode },
            };
        }
    }
}
