/*
 * Declares the dialog telling the user that a device needs a printer driver; the caller supplies
 * the resource ID of the title.
 */
using Elravo.Common.Descriptor.Device;
using Elravo.UI.Core.ViewModels;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// プリンタードライバーが要ることを知らせるダイアログ
    /// </summary>
    public interface IPrinterDriverRequiredDialogService
    {
        void Show(DeviceInfoCapability deviceInfoCapability, string titleResourceID);
        void Dismiss();
    }
}
