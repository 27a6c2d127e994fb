/*
 * Carries a device's DeviceInfoCapability and a title resource key for the view to show; its only
 * command closes the dialog through the service.
 */
using Elravo.Common.Descriptor.Device;
using Elravo.UI.Core.Services;
using MvvmCross.Core.ViewModels;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// プリンタードライバーが要ることを知らせるダイアログ
    /// </summary>
    public class PrinterDriverRequiredDialogViewModel : MvxViewModel
    {
        private readonly IPrinterDriverRequiredDialogService service;

        public PrinterDriverRequiredDialogViewModel(DeviceInfoCapability deviceInfoCapability, IPrinterDriverRequiredDialogService service, string titleResourceID)
        {
            this.service = service;
            DeviceInfoCapability = deviceInfoCapability;
            // The key is stored as a string, and this class never looks it up.
            TitleResourceID = titleResourceID;
        }

        /// <summary> 対象のデバイス </summary>
        public DeviceInfoCapability DeviceInfoCapability { get; }

        /// <summary> 見出しの文字列のキー </summary>
        public string TitleResourceID { get; }

        /// <summary> 閉じる </summary>
        public IMvxCommand CloseCommand => new MvxCommand(() => service.Dismiss());
    }
}
