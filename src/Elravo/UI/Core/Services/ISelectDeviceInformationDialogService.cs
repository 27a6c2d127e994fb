/*
 * Declares the dialog showing a device's information, shown for a DeviceInfoCapability and closed
 * by Dismiss.
 */
using Elravo.Common.Descriptor.Device;
using Elravo.UI.Core.ViewModels;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// デバイスの情報ダイアログ
    /// </summary>
    public interface ISelectDeviceInformationDialogService
    {
        void Show(DeviceInfoCapability deviceInfoCapability);
        void Dismiss();
    }
}
