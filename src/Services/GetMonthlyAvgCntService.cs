/*
 * Records each watched, supported device's total page count in the current user's registry to
 * estimate a monthly average page count. Two static timers call GetTotalPageAsync: one fires once
 * after 15 seconds, and the other repeats every 24 hours. Each run reads the device status and
 * page count, stores a start time and an initial count the first time, and after that updates the
 * current count. Values are strings named by model, unique ID and a suffix, and
 * GetMonthlyAvgPageCount reads them back to scale the page growth to a 720-hour month.
 */
namespace Elravo.UI.Wpf.Services
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Timers;
    using MvvmCross.Platform;
    using Microsoft.Win32;
    using Elravo.Common.Descriptor.Device;
    using Elravo.Common.Log;
    using Elravo.Functions.Device;
    using Elravo.UI.Core.Services;
    using System.Globalization;

    /// <inheritdoc cref="IGetMonthlyAvgCountService"/>
    public class GetMonthlyAvgCntService : IGetMonthlyAvgCountService
    {
        /// <summary>
        /// Subkey under HKEY_CURRENT_USER that holds every stored value.
        /// </summary>
        private const string REG_KEY_SETTINGS = @"SOFTWARE\Brother\Browny03\Brother\Settings";

        /// <summary>
        /// Static, so each StartGetTotalPageTimer call assigns a new timer to this shared field.
        /// </summary>
        private static Timer _timer;

        private static Timer _longtimer;

        /// <inheritdoc/>
        public void StartGetTotalPageTimer()
        {
            _timer = new Timer(15000);
            _timer.Enabled = true;
            // AutoReset false makes this a single run 15 seconds after start.
            _timer.AutoReset = false;
            _timer.Elapsed += (s, e) =>
            {
                GetTotalPageAsync();
            };
            _timer.Start();
            LogOutput.LogWriteAsync(LogOutput.Event.Important, "Start GetTotalPage", 4).ConfigureAwait(false);
        }

        /// <inheritdoc/>
        public void SetGetTotalPageTimer()
        {
            // 8.64E+7 ms is 86,400,000 ms, or 24 hours; AutoReset true repeats it.
            _longtimer = new Timer(8.64E+7);
            _longtimer.Enabled = true;
            _longtimer.AutoReset = true;
            _longtimer.Elapsed += (s, e) =>
            {
                GetTotalPageAsync();
            };
            _longtimer.Start();
            LogOutput.LogWriteAsync(LogOutput.Event.Important, "Set GetTotalPage Timer", 4).ConfigureAwait(false);
        }

        /// <inheritdoc/>
        public async void GetTotalPageAsync()
        {
            // Any exception from the internal work is caught and logged here, because nothing
            // awaits this async void method.
            try
            {
                await GetTotalPageInternalAsync();
            }
            catch (Exception e)
            {
                LogOutput.LogWriteAsync(LogOutput.Event.Error, "GetTotalPageAsync failed", 8, null, LogOutput.ObjectContainer(e));
            }
        }

        private async Task GetTotalPageInternalAsync()
        {
            IOfferingCapability offeringCapability = Mvx.Resolve<IOfferingCapability>();
            // Only devices that are being watched and whose model is supported are queried.
            List<DeviceInfoCapability> devices = ApplicationService.Instance.DeviceManager
                                                 .DeviceHistoryList
                                                 .Where(d => d.IsWatching)
                                                 .Select(d => d.DeviceInfoCapability)
                                                 .Where(d => offeringCapability.IsSupportedModel(d.ModelName))
                                                 .ToList();

            if (devices.Count <= 0)
            {
                LogOutput.LogWriteAsync(LogOutput.Event.Information, "GetMonthlyAvgCountService Offering Device Not Support", 4).ConfigureAwait(false);
                return;
            }

            foreach (DeviceInfoCapability device in devices)
            {
                // Blocks on Create with a 6-second timeout and takes the provider from Item2.
                DeviceStatusProvider2 deviceStatusProvider = DeviceStatusProvider2.Create(device, CultureInfo.CurrentCulture, TimeSpan.FromMilliseconds(6000), true).Result.Item2;
                DeviceStatus ds = (await deviceStatusProvider.GetDeviceStatus(true))?.DeviceStatus;

                // Counts are read only when a status arrived with a non-empty code other than "0".
                if (ds != null && !string.IsNullOrEmpty(ds.StatusCode) && ds.StatusCode != "0")
                {
                    string totalPageCount = (await deviceStatusProvider.GetTotalPageInformation())?.TotalPageInfo;
                    if (string.IsNullOrEmpty(totalPageCount))
                    {
                        LogOutput.LogWriteAsync(LogOutput.Event.Information, "Cannot get value by QueryParam.GetTotalPageCount", 4).ConfigureAwait(false);
                        continue;
                    }

                    // No stored initial count marks the first recording: the start time is written
                    // only if missing, and initial and current get the same count.
                    string initialTotalPageValue = GetTotalPageInfo(device, MonthlyAvgCntParam.INITIAL);
                    if (string.IsNullOrEmpty(initialTotalPageValue))
                    {
                        string startTimeValue = GetTotalPageInfo(device, MonthlyAvgCntParam.STARTTIME);
                        if (string.IsNullOrEmpty(startTimeValue))
                        {
                            SetTotalPageInfo(device, DateTime.UtcNow.ToString(), (int)MonthlyAvgCntParam.STARTTIME);
                        }

                        SetTotalPageInfo(device, totalPageCount, (int)MonthlyAvgCntParam.INITIAL);
                        SetTotalPageInfo(device, totalPageCount, (int)MonthlyAvgCntParam.CURRENT);
                    }
                    else
                    {
                        int iip = Convert.ToInt32(initialTotalPageValue);
                        // A count below the stored initial, such as initial 5000 and now 1200,
                        // resets both to 1200 but keeps the start time; a non-numeric count throws
                        // and is logged by GetTotalPageAsync.
                        if (Convert.ToInt32(totalPageCount) < iip)
                        {
                            SetTotalPageInfo(device, totalPageCount, (int)MonthlyAvgCntParam.INITIAL);
                            SetTotalPageInfo(device, totalPageCount, (int)MonthlyAvgCntParam.CURRENT);
                        }
                        else
                        {
                            SetTotalPageInfo(device, totalPageCount, (int)MonthlyAvgCntParam.CURRENT);
                        }
                    }
                }
            }
        }

        /// <inheritdoc/>
        public void SetTotalPageInfo(DeviceInfoCapability deviceInfo, string value, int param)
        {
            // Writes go through CreateSubKey, which opens or creates the subkey with write access.
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(REG_KEY_SETTINGS))
            {
                RegistryKey destKey = Registry.CurrentUser.CreateSubKey(REG_KEY_SETTINGS);
                if (destKey != null)
                {
                    string paramName;
                    paramName = deviceInfo.ModelName + " with UniqueId " + deviceInfo.UniqueId;
                    // INITIAL maps to " Initial Pages", STARTTIME to " Start Time", and any other
                    // value to " Current Pages".
                    paramName += (param == (int)MonthlyAvgCntParam.INITIAL)
                        ? " Initial Pages"
                        : (param == (int)MonthlyAvgCntParam.STARTTIME) ? " Start Time" : " Current Pages";
                    destKey.SetValue(paramName, value);
                    destKey.Close();
                }

                key?.Close();
            }
        }

        /// <inheritdoc/>
        public string GetTotalPageInfo(DeviceInfoCapability deviceInfo, MonthlyAvgCntParam param)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(REG_KEY_SETTINGS))
            {
                if (key != null)
                {
                    string paramName;
                    paramName = deviceInfo.ModelName + " with UniqueId " + deviceInfo.UniqueId;
                    paramName += (param == MonthlyAvgCntParam.INITIAL)
                        ? " Initial Pages"
                        : (param == MonthlyAvgCntParam.STARTTIME) ? " Start Time" : " Current Pages";

                    // Missing or non-string values yield an empty string.
                    object tp = key.GetValue(paramName);
                    if (tp is string s)
                    {
                        return s;
                    }

                    key.Close();
                }
            }

            return string.Empty;
        }

        /// <inheritdoc/>
        public int GetTotalUpTime(DeviceInfoCapability deviceInfo)
        {
            var startTimeValue = GetTotalPageInfo(deviceInfo, MonthlyAvgCntParam.STARTTIME);
            if (string.IsNullOrEmpty(startTimeValue))
            {
                return 0;
            }

            // The start time was saved with the current culture's format and is parsed with that
            // same culture.
            DateTime st = DateTime.Parse(startTimeValue);
            // Whole hours, truncated; for example, 30 days and 5 hours gives 725.
            return (int)DateTime.UtcNow.Subtract(st).TotalHours;
        }

        /// <inheritdoc/>
        public int GetMonthlyAvgPageCount(DeviceInfoCapability deviceInfo)
        {
            var upTime = GetTotalUpTime(deviceInfo);
            // Under 720 hours (30 days) there is too little history, so 0 is returned.
            if (upTime < 720)
            {
                return 0;
            }

            // A missing value comes back empty, and Convert.ToInt32 throws FormatException on it.
            int totalPage1 = Convert.ToInt32(GetTotalPageInfo(deviceInfo, MonthlyAvgCntParam.INITIAL));
            int totalPage2 = Convert.ToInt32(GetTotalPageInfo(deviceInfo, MonthlyAvgCntParam.CURRENT));
            if (totalPage2 <= totalPage1)
            {
                return 0;
            }

            // For example, initial 1000, current 2500 and uptime 1440 hours give 1500 / 2.0 = 750
            // pages per month.
            return (int)((totalPage2 - totalPage1) / (upTime / 720.0));
        }
    }
}
