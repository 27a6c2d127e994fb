/*
 * Declares opening the device-to-account link dialog with a device context and a setup service,
 * then closing it or activating it.
 */
namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// デバイスとアカウントを結び付けるダイアログ
    /// </summary>
    public interface IBocBolLinkDialogService
    {
        void Show(DeviceContext context, IServiceSetupBase setupService);
        void Dismiss();
        void Active();
    }
}
