/*
 * Password prompt for one device with a title set by the opener. The view binds Password, which
 * starts as an empty string, so pressing OK without typing passes an empty string. The buttons
 * hand the entered text, or a cancellation, to the confirmation service.
 */
using Elravo.Common.Descriptor.Device;
using Elravo.UI.Core.Services;
using MvvmCross.Core.ViewModels;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// デバイスのパスワード確認ダイアログ
    /// </summary>
    public class DevicePasswordConfirmDialogViewModel : MvxViewModel
    {
        private readonly IDevicePasswordConfirmService service;

        public DevicePasswordConfirmDialogViewModel(IDevicePasswordConfirmService service, DeviceInfoCapability deviceInfoCapability, string title)
        {
            this.service = service;
            DeviceInfoCapability = deviceInfoCapability;
            Title = title;
        }

        /// <summary> 対象のデバイス </summary>
        public DeviceInfoCapability DeviceInfoCapability { get; }

        /// <summary> ダイアログのタイトル </summary>
        public string Title { get; }

        /// <summary> 入力されたパスワード </summary>
        public string Password { get; set; } = string.Empty;

        /// <summary> パスワードを渡して閉じる </summary>
        public IMvxCommand OkCommand => new MvxCommand(() => service.OnOK(Password));

        /// <summary> やめる </summary>
        public IMvxCommand CancelCommand => new MvxCommand(() => service.OnCancel());
    }
}
