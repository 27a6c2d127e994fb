/*
 * Declares a timer-driven fetch of a device's page totals and the lookups of monthly average page
 * count and up time.
 */
using Elravo.Common.Descriptor.Device;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// デバイスの月平均の印刷枚数と稼働時間
    /// </summary>
    public interface IGetMonthlyAvgCountService
    {
        /// <summary>
        /// The timer members come in start and set pairs, and GetTotalPageAsync performs the fetch.
        /// </summary>
        void StartGetTotalPageTimer();
        void SetGetTotalPageTimer();
        void GetTotalPageAsync();
        /// <summary>
        /// Stores the value under an int parameter, while GetTotalPageInfo reads it back by
        /// MonthlyAvgCntParam.
        /// </summary>
        void SetTotalPageInfo(DeviceInfoCapability deviceInfo, string value, int param);
        string GetTotalPageInfo(DeviceInfoCapability deviceInfo, MonthlyAvgCntParam param);
        int GetTotalUpTime(DeviceInfoCapability deviceInfo);
        int GetMonthlyAvgPageCount(DeviceInfoCapability deviceInfo);
    }
}
