/*
 * Holds the device shown in the device-information dialog and a command that closes the dialog
 * through its service. The device is fixed at construction; nothing here replaces it, and closing
 * is the dialog's only action.
 */
using Elravo.Common.Descriptor.Device;
using Elravo.UI.Core.Services;
using MvvmCross.Core.ViewModels;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// デバイスの情報ダイアログ
    /// </summary>
    public class SelectDeviceInformationDialogViewModel : MvxViewModel
    {
        private readonly ISelectDeviceInformationDialogService service;

        public SelectDeviceInformationDialogViewModel(DeviceInfoCapability deviceInfoCapability, ISelectDeviceInformationDialogService service)
        {
            this.service = service;
            DeviceInfoCapability = deviceInfoCapability;
        }

        /// <summary> 対象のデバイス </summary>
        public DeviceInfoCapability DeviceInfoCapability { get; }

        /// <summary> 閉じる </summary>
        public IMvxCommand CloseCommand => new MvxCommand(() => service.Dismiss());
    }
}
