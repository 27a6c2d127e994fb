/*
 * Answers panel-type questions used when linking a device to an account. One check looks a model
 * up in the device history; the other maps a device's panel type to the panel kind used for
 * guidance.
 */
using System.Linq;
using Elravo.Common.Descriptor.Device;
using Elravo.UI.Core.Services;

namespace Elravo.UI.Wpf.Services
{
    /// <summary>
    /// デバイスをアカウントに結び付けるときに、デバイスの操作パネルに合わせて案内を選ぶための機種の情報
    /// </summary>
    public static class BocBolLinkDeviceTableData
    {
        /// <summary>
        /// 1 行表示の操作パネルの機種か(使ったことのあるデバイスの記録から)
        /// </summary>
        public static bool IsELLELLeOneLineModel(string modelName)
        {
            // True only when some history entry with exactly this model name has a line panel. A
            // missing device manager gives null, which the == true comparison turns into false.
            // Model names compare case-sensitively.
            return ApplicationService.Instance.DeviceManager?.DeviceHistoryList
                .Any(c => c.DeviceInfoCapability.ModelName == modelName && c.DeviceInfoCapability.PanelType == DeviceInfoCapability.Types.PanelType.Line) == true;
        }

        /// <summary>
        /// アカウントに結び付けるときの案内に使う操作パネルの種類
        /// </summary>
        public static DeviceInfoCapability.Types.BolAuthPanelType GetBolAuthPanelType(DeviceInfoCapability deviceInfo)
        {
            // Color and mono panels share the Lcd guidance kind, ELL maps to Led, and any other
            // panel type gets the default kind.
            switch (deviceInfo.PanelType)
            {
                case DeviceInfoCapability.Types.PanelType.Color:
                case DeviceInfoCapability.Types.PanelType.Mono:
                    return DeviceInfoCapability.Types.BolAuthPanelType.Lcd;
                case DeviceInfoCapability.Types.PanelType.Line:
                    return DeviceInfoCapability.Types.BolAuthPanelType.Line;
                case DeviceInfoCapability.Types.PanelType.ELL:
                    return DeviceInfoCapability.Types.BolAuthPanelType.Led;
                default:
                    return DeviceInfoCapability.Types.BolAuthPanelType.DefaultPannel;
            }
        }
    }
}
