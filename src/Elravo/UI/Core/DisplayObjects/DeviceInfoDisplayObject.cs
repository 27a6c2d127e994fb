/*
 * Wraps a device's capability record for display. With a context, DeviceInfo is taken from the
 * context's DeviceInfoCapability; without one, both stay null until the caller sets them.
 * ShortDeviceName is worked out on every read from DeviceInfo.ModelName and is null when
 * DeviceInfo is null.
 */
using Elravo.Common.Descriptor.Device;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.Util;

namespace Elravo.UI.Core.DisplayObjects
{
    /// <summary>
    /// デバイス情報の表示情報
    /// </summary>
    public class DeviceInfoDisplayObject
    {
        /// <summary> 表示名はまだ何も読まないので、表示名のサービスは受け取るだけ </summary>
        public DeviceInfoDisplayObject(IDisplayNameService displayNameService)
        {
        }

        public DeviceInfoDisplayObject(DeviceContext context, IDisplayNameService displayNameService)
        {
            DeviceContext = context;
            DeviceInfo = context.DeviceInfoCapability;
        }

        /// <summary> 表示するデバイスの記録(記録から作ったとき) </summary>
        public DeviceContext DeviceContext { get; set; }

        /// <summary> 表示するデバイス </summary>
        public DeviceInfoCapability DeviceInfo { get; set; }

        /// <summary> 会社名を除いた機種名 </summary>
        public string ShortDeviceName => DeviceInfo?.ModelName.RemoveCompanyNameIfNeeded();

        /// <summary> 設置場所 </summary>
        public string Location { get; set; }
    }
}
