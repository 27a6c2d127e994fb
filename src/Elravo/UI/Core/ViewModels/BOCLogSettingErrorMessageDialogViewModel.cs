/*
 * Backs an error dialog about the operation log setting. It holds the device the message concerns
 * and closes through the dialog service it is given.
 */
using Elravo.Common.Descriptor.Device;
using Elravo.UI.Core.Services;
using MvvmCross.Core.ViewModels;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// 稼働ログ設定のエラーメッセージダイアログ
    /// </summary>
    public class BOCLogSettingErrorMessageDialogViewModel : MvxViewModel
    {
        /// <summary>
        /// Used only to dismiss the dialog.
        /// </summary>
        private readonly IBOCLogSettingErrorMessageDialogService service;

        public BOCLogSettingErrorMessageDialogViewModel(IBOCLogSettingErrorMessageDialogService service, DeviceInfoCapability deviceInfoCapability)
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
