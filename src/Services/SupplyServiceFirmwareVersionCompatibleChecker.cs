/*
 * Checks a device's status and its firmware-update need. Each call builds a fresh
 * DeviceStatusProvider2 with the current culture and a 6000 ms timeout.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using Elravo.Common.Descriptor.Device;
using Elravo.Common.Error;
using Elravo.Functions.Device;
using Elravo.UI.Core.Services;

namespace Elravo.UI.Wpf.Services
{
    /// <summary>
    /// デバイスがクラウドのサービスを使えるか: つながるか、ファームウェアの更新が要るか
    /// </summary>
    public static class SupplyServiceFirmwareVersionCompatibleChecker
    {
        private static readonly TimeSpan Timeout = TimeSpan.FromMilliseconds(6000);

        /// <summary> デバイスの状態(つながらなければ null) </summary>
        public static async Task<DeviceStatusResult> IsConnectionAlive(DeviceInfoCapability deviceInfo)
        {
            var (code, provider) = await DeviceStatusProvider2.Create(deviceInfo, CultureInfo.CurrentCulture, Timeout).ConfigureAwait(false);
            // Any creation code other than Success returns null without querying the device.
            return code == ElravoCoreErrorCode.Success ? await provider.GetDeviceStatus(true).ConfigureAwait(false) : null;
        }

        /// <summary> サービスを使う前にファームウェアの更新が要るか(デバイスが知らせる。つながらなければ要らない) </summary>
        public static async Task<bool> ShouldUpdateFirmware(ILocalizeService localizeService, DeviceInfoCapability deviceInfo)
        {
            var (code, provider) = await DeviceStatusProvider2.Create(deviceInfo, CultureInfo.CurrentCulture, Timeout).ConfigureAwait(false);
            // && short-circuits, so the device is asked about firmware only after a successful
            // connection; failing to connect yields false.
            return code == ElravoCoreErrorCode.Success && await provider.IsFirmwareUpdateRequired().ConfigureAwait(false);
        }
    }
}
