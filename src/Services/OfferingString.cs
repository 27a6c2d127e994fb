/*
 * Holds the names of the offering and token files, the display value for offerings shown as an
 * in-app web page, and the key names used inside offering sections. IsWebviewOffering is an
 * extension method, so any CheckedOffering can be asked directly whether its Display equals
 * DISPLAY_MODAL_WEB. Changing a constant changes the name written to or looked up in files, and
 * data stored under the old name is then no longer found.
 */
namespace Elravo.UI.Wpf.Services
{
    /// <summary>
    /// オファリングファイルの名前と、そのキー
    /// </summary>
    public static class OfferingString
    {
        /// <summary> オファリングファイル(暗号化したもの) </summary>
        public const string OfferingFileName = "offering.dat";

        /// <summary> 読み書きのあいだだけ置く、復号したオファリングファイル </summary>
        public const string OfferingTempFileName = "offering.tmp";

        /// <summary>
        /// File names for the stored access token and refresh token.
        /// </summary>
        public const string AccessTokenFileName = "access_token.dat";
        public const string RefreshTokenFileName = "refresh_token.dat";

        /// <summary> お知らせを画面の中の Web ページで出す </summary>
        public const string DISPLAY_MODAL_WEB = "modal_web";

        /// <summary> 画面の中の Web ページで出すお知らせか </summary>
        public static bool IsWebviewOffering(this Elravo.UI.Core.ValueObjects.CheckedOffering offering) => offering.Display == DISPLAY_MODAL_WEB;

        /// <summary>
        /// Key names as they appear on the left of key=value lines. As const strings they are
        /// copied into the code that uses them, so changing one means rebuilding that code too.
        /// </summary>
        public const string KEY_ACCESS_URL = "AccessUrl";
        public const string KEY_ACTION_TITLE = "ActionTitle";
        public const string KEY_BEHAVIOR_WHEN_CLICKED = "BehaviorWhenClicked";
        public const string KEY_CONTENT_URL = "ContentUrl";
        public const string KEY_DISPLAY = "Display";
        public const string KEY_END_DATE = "EndDate";
        public const string KEY_HASHED_SERIAL_NO = "HashedSerialNo";
        public const string KEY_INTENT_ID = "IntentId";
        public const string KEY_IS_MERGED = "IsMerged";
        public const string KEY_IS_READ = "IsRead";
        public const string KEY_KIND = "Kind";
        public const string KEY_MESSAGE = "Message";
        public const string KEY_MESSAGE_ID = "MessageId";
        public const string KEY_MODEL = "Model";
        public const string KEY_MODEL_COUNT = "ModelCount";
        public const string KEY_MONTHLY_AVG_PAGE_COUNT_LOWER = "MonthlyAvgPageCountLower";
        public const string KEY_MONTHLY_AVG_PAGE_COUNT_UPPER = "MonthlyAvgPageCountUpper";
        public const string KEY_OFFER_ID = "OfferId";
        public const string KEY_POPUP = "PopUp";
        public const string KEY_RENDATIX_PLUS_EU = "RendatixPlusEU";
        public const string KEY_RENDATIX_PLUS_US = "RendatixPlusUS";
        public const string KEY_SEND_DATE = "SendDate";
        public const string KEY_SEND_LOG = "SendLog";
        public const string KEY_SHOW = "Show";
        public const string KEY_SHOW_LIST = "ShowList";
        public const string KEY_SHOW_MODEL = "ShowModel";
        public const string KEY_SHOW_TIME = "ShowTime";
        public const string KEY_SHOW_URL = "ShowUrl";
        public const string KEY_START_DATE = "StartDate";
        public const string KEY_SUBSCRIPTION_STATUS = "SubscriptionStatus";
        public const string KEY_TITLE = "Title";
        public const string KEY_TOTAL_UPTIME_LOWER = "TotalUpTimeLower";
        public const string KEY_TOTAL_UPTIME_UPPER = "TotalUpTimeUpper";
        public const string KEY_TRIGGER = "Trigger";
        public const string KEY_UNREAD = "UnRead";
    }
}
