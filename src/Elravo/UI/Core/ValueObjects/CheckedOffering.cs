/*
 * Holds one offering record together with the enums its fields use: the offering kind and the two
 * file-value enums for subscription and membership conditions. The record is a struct, so each
 * assignment or argument copy carries all its fields by value. A default CheckedOffering has
 * OfferKind Manual, SubscriptionStatus Ignore and both Rendatix statuses EXCLUDE, since each of
 * those members is 0.
 */
using Elravo.UI.Core.Services;

namespace Elravo.UI.Core.ValueObjects
{
    /// <summary>
    /// お知らせ(オファリング)の種類
    /// </summary>
    public enum OfferKind
    {
        Manual,
        BuyConsumable,
        JoinService,
        Info,
    }

    /// <summary>
    /// お知らせを出すサブスクリプションの状態の条件(ファイルの値)
    /// </summary>
    public enum SubscriptionStatus
    {
        /// <summary>
        /// The values are fixed because they come from the offering file; here Ignore is 0, unlike
        /// RendatixPlusOfferingStatus, where 0 is EXCLUDE.
        /// </summary>
        Ignore = 0,
        Include = 1,
        Exclude = 2,
    }

    /// <summary>
    /// お知らせを出す会員サービスの加入の条件(ファイルの値)
    /// </summary>
    public enum RendatixPlusOfferingStatus
    {
        /// <summary>
        /// Here 0 is EXCLUDE and 2 is IGNORE, the reverse of SubscriptionStatus, so each file value
        /// must be cast to its own matching enum.
        /// </summary>
        EXCLUDE = 0,
        INCLUDE = 1,
        IGNORE = 2,
    }

    /// <summary>
    /// オファリングファイルから読んで条件を確かめたお知らせひとつ
    /// </summary>
    public struct CheckedOffering
    {
        public string Id { get; set; }
        public string MessageId { get; set; }
        public string OfferId { get; set; }
        public OfferKind OfferKind { get; set; }
        public string Title { get; set; }
        public string Message { get; set; }
        public string TriggerEvent { get; set; }
        public string Model { get; set; }
        public int ModelCount { get; set; }
        public string AccessUrl { get; set; }
        public string StartDate { get; set; }
        public string EndDate { get; set; }
        public bool UnRead { get; set; }
        public bool IsShow { get; set; }
        public bool PopUp { get; set; }
        public bool SendLog { get; set; }
        public string ShowTime { get; set; }
        public string ShowModel { get; set; }
        public string ShowUrl { get; set; }
        public bool isShowList { get; set; }
        public int MonthlyAvgCntLower { get; set; }
        public int MonthlyAvgCntUpper { get; set; }
        public int TotalUpTimeLower { get; set; }
        public int TotalUpTimeUpper { get; set; }
        public SubscriptionStatus SubscriptionStatus { get; set; }
        public BehaviorWhenInduce BehaviorWhenClicked { get; set; }
        public string Display { get; set; }
        public string ContentUrl { get; set; }
        public string ActionTitle { get; set; }
        public bool IsMerged { get; set; }
        public string IntentId { get; set; }
        public RendatixPlusOfferingStatus RendatixPlusUSStatus { get; set; }
        public RendatixPlusOfferingStatus RendatixPlusEUStatus { get; set; }
        public string SerialNo { get; set; }
    }
}
