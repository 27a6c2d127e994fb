/*
 * Declares a yes-or-no decision, made per device capability, on routing status queries through the
 * device management service.
 */
using Elravo.Common.Descriptor.Device;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// デバイスの状態をデバイス管理サービス経由で問い合わせるか
    /// </summary>
    public interface ICheckUseBrYnSvcService
    {
        bool CheckNeedUseBrYnSvc(DeviceInfoCapability deviceInfo);
    }
}
