/*
 * Holds the offering action numbers that offering files store. The explicit values keep those
 * numbers fixed even if members are reordered.
 */
namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// オファリングで使う列挙
    /// </summary>
    public static class OfferingEnum
    {
        /// <summary> お知らせのアクセス先から決める動作(オファリングファイルに番号で書く) </summary>
        public enum OfferingAction
        {
            None = 0,
            POTOS_Connect = 1,
            POTOS_Portal = 2,
            POTOS_Registration = 3,
            AddToBasket = 4,
            POTOS_ConnectAdvanced = 5,
            RendatixPlus = 6,
            OneBenefits = 7,
        }
    }
}
