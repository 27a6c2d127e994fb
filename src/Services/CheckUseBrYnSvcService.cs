/*
 * Tells whether a device's state goes through the BrYnSvc path: yes only for USB-connected
 * devices, no for network devices.
 */
using Elravo.Common.Descriptor.Device;
using Elravo.Common.Descriptor.Element;
using Elravo.UI.Core.Services;

namespace Elravo.UI.Wpf.Services
{
    /// <summary>
    /// USB で接続したデバイスの状態は、デバイス管理サービスを通して問い合わせる(ネットワークのデバイスには直接問い合わせる)
    /// </summary>
    public class CheckUseBrYnSvcService : ICheckUseBrYnSvcService
    {
        public bool CheckNeedUseBrYnSvc(DeviceInfoCapability deviceInfo)
        {
            // A null deviceInfo gives a null interface, and comparing that with Usb yields false.
            return deviceInfo?.ConnectionInfo.Interface == ConnectionType.Usb;
        }
    }
}
