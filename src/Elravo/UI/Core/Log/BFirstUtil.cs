/*
 * Builds the key-value records for the usage log. Each method returns a new dictionary whose Event
 * key names the record kind, plus the fields that kind carries; nothing is written or sent here.
 * The key strings are the record format, so renaming one changes what is recorded.
 */
using System.Collections.Generic;
using Elravo.Common.Descriptor.Device;

namespace Elravo.UI.Core.Log
{
    /// <summary>
    /// 利用記録(B-First)の項目を作る
    /// </summary>
    public static class BFirstUtil
    {
        /// <summary>
        /// インストールの記録: インストール後の初めての起動
        /// </summary>
        public static Dictionary<string, string> CreateInstallDictionary()
        {
            return new Dictionary<string, string>
            {
                { "Event", "Install" },
            };
        }

        /// <summary>
        /// ファームウェアの自動更新の設定の記録: 機種と設定(Off, AutoCheck, AutoUpdate)
        /// </summary>
        public static Dictionary<string, string> CreateFWAutoUpdateSettingDictionary(DeviceInfoCapability deviceInfo, string method)
        {
            // A null device gives a null Model value rather than a missing key.
            return new Dictionary<string, string>
            {
                { "Event", "FirmwareAutoUpdateSetting" },
                { "Model", deviceInfo?.ModelName },
                { "Method", method },
            };
        }

        /// <summary>
        /// 更新を促した画面の記録: どこから開いたか
        /// </summary>
        public static Dictionary<string, string> CreateUpdateCallingDictionary(string from)
        {
            // Shares the ForceUpdate event with CreateUpdateEvent; this record has a From key and
            // the other has an Action key, which tells them apart.
            return new Dictionary<string, string>
            {
                { "Event", "ForceUpdate" },
                { "From", from },
            };
        }

        /// <summary>
        /// 更新を促した画面で選んだことの記録: 選んだこと(update, later)と機種
        /// </summary>
        public static Dictionary<string, string> CreateUpdateEvent(DeviceInfoCapability deviceInfo, string eventName)
        {
            return new Dictionary<string, string>
            {
                { "Event", "ForceUpdate" },
                { "Action", eventName },
                { "Model", deviceInfo?.ModelName },
            };
        }

        /// <summary>
        /// アプリケーション更新の記録: 更新プログラム、そのバージョン、終了コード
        /// </summary>
        public static IDictionary<string, string> CreateUpdateDictionary(string updaterPath, string updaterVersion, string returnCode)
        {
            // Returns IDictionary, unlike the other methods, and every value, including the exit
            // code, is passed in as a string.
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
