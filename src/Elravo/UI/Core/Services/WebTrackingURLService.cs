/*
 * Adds the device's model name and serial number as escaped query parameters to a support site
 * URL, leaving the URL unchanged when there is no device.
 */
using System;
using Elravo.Common.Descriptor.Device;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// サポートサイトの URL に、どの機種から来たかを添える
    /// </summary>
    public static class WebTrackingURLService
    {
        /// <summary> 機種名のパラメーター </summary>
        public const string Prod2Key = "prod2";

        /// <summary> シリアル番号のパラメーター </summary>
        public const string SerialKey = "serial";

        /// <summary>
        /// URL に機種名とシリアル番号を加える(デバイスがなければそのまま)
        /// </summary>
        public static string AddWebTrackingInfo(string url, string modelKey, string serialKey, DeviceInfoCapability deviceInfo)
        {
            if (deviceInfo == null)
            {
                return url;
            }
            // Uses "&" when the URL already has a query. For example, "page?a=1" with model "M 1"
            // and serial "S" gives "page?a=1&prod2=M%201&serial=S".
            var separator = url.Contains("?") ? "&" : "?";
            return url + separator + modelKey + "=" + Uri.EscapeDataString(deviceInfo.ModelName)
                + "&" + serialKey + "=" + Uri.EscapeDataString(deviceInfo.SerialNumber);
        }
    }
}
