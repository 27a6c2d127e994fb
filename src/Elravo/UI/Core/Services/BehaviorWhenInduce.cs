/*
 * Lists what happens when a notice is clicked. Each number must match the value in the offering
 * file, so existing members must keep their numbers.
 */
namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// お知らせを押したときの動作(オファリングファイルの値、OfferingEnum.OfferingAction と同じ番号)
    /// </summary>
    public enum BehaviorWhenInduce
    {
        BrowserOnly = 0,
        SetupWeb = 1,
        SetupSubscription = 2,
        SetupBPlus = 3,
        InBasket_BookmarkOrWeb = 4,
        DownloadFile = 5,
        TransitionPage = 6,
        Setup1Benefit = 7,
    }
}
