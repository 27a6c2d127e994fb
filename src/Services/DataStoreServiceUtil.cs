/*
 * Maps each action to a subfolder of the user application data directory with a fixed name, so all
 * callers for one action share one working folder.
 */
using Elravo.UI.Core.Services;

namespace Elravo.UI.Wpf.Services
{
    /// <summary>
    /// アクションごとの作業フォルダ(利用者のアプリケーションデータの下、なければ作る)
    /// </summary>
    public static class DataStoreServiceUtil
    {
        /// <summary>
        /// The folder names are literal strings, so renaming one moves the folder, and files
        /// written under the old name are no longer found.
        /// </summary>
        public static IDirectory GetScanToAppDirectory(IDataStoreService dataStoreService) => Get(dataStoreService, "ScanToApp");

        public static IDirectory GetAttachToEmailDirectory(IDataStoreService dataStoreService) => Get(dataStoreService, "AttachToEmail");

        public static IDirectory GetScanToCloudDirectory(IDataStoreService dataStoreService) => Get(dataStoreService, "ScanToCloud");

        public static IDirectory GetScanToSharePointDirectory(IDataStoreService dataStoreService) => Get(dataStoreService, "ScanToSharePoint");

        public static IDirectory GetScanToEmailDirectory(IDataStoreService dataStoreService) => Get(dataStoreService, "ScanToEmail");

        public static IDirectory GetScanToFTPServerDirectory(IDataStoreService dataStoreService) => Get(dataStoreService, "ScanToFTPServer");

        public static IDirectory GetScanToSharePointOnlineDirectory(IDataStoreService dataStoreService) => Get(dataStoreService, "ScanToSharePointOnline");

        /// <summary> サービスのアイコンを置くフォルダ </summary>
        public static IDirectory GetServiceIconDirectory(IDataStoreService dataStoreService) => Get(dataStoreService, "ServiceIcon");

        /// <summary>
        /// Every public getter funnels here; the trailing true is the create-if-missing flag that
        /// GetDirectory receives. For example, GetScanToEmailDirectory resolves to a ScanToEmail
        /// folder directly under the user application data directory.
        /// </summary>
        private static IDirectory Get(IDataStoreService dataStoreService, string name)
        {
            return dataStoreService.GetDirectory(dataStoreService.GetUserApplicationDataDirectory(), name, true);
        }
    }
}
