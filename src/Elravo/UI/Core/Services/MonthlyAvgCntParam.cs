namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// 月平均の印刷枚数を出すために記録する値
    /// </summary>
    public enum MonthlyAvgCntParam
    {
        /// <summary> 記録を始めたときの総印刷枚数 </summary>
        INITIAL,

        /// <summary> 記録を始めた日時 </summary>
        STARTTIME,

        /// <summary> 最新の総印刷枚数 </summary>
        CURRENT,
    }
}
