/*
 * Holds constants for usage logging: how many records or how many hours to buffer before sending,
 * and this application's ID. The nested classes hold the key names written into records for push
 * scans, workflow requests and button registrations.
 */
namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// 利用記録(B-First)の設定と、ワークフローの記録に書く項目の名前
    /// </summary>
    public static class BFirstConstant
    {
        /// <summary>送るまでにためておく記録の数</summary>
        public const int StoreCount = 100;

        /// <summary>送るまでにためておく時間</summary>
        public const int StoreHour = 24;

        /// <summary>このアプリケーションの ID</summary>
        public const string WinAppID = "Elravo.UI.Wpf";

        /// <summary>デバイスのボタンからのスキャン</summary>
        public static class PushScan
        {
            /// <summary>
            /// These strings are key names, not values; each names one field of a usage record for
            /// a scan started from the device's button.
            /// </summary>
            public const string Type = "PushScanType";
            public const string ID = "PushScanID";
            public const string Option = "PushScanOption";
        }

        /// <summary>ワークフローの実行の依頼</summary>
        public static class PushWF
        {
            public const string ID = "PushWFID";
            public const string Type = "PushWFType";
        }

        /// <summary>デバイスのボタンに登録したワークフロー</summary>
        public static class ButtonRegistration
        {
            public const string ButtonNumber = "ButtonNumber";
            public const string Device = "Device";
            public const string SerialNumber = "SerialNumber";
            public const string ViaNetwork = "ViaNetwork";
        }
    }
}
