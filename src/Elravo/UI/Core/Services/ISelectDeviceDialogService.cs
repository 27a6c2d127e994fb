/*
 * Declares the device selection dialog. The caller passes itself to Show as listener and can read
 * it back with GetListener; Dismiss closes the dialog.
 */
using Elravo.Common.Descriptor.Device;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// デバイス選択ダイアログの結果を受け取る
    /// </summary>
    public interface ISelectDeviceDialogListener
    {
        /// <summary>デバイスが選ばれた</summary>
        void DeviceSelected(DeviceInfoCapability deviceInfo);
    }

    /// <summary>
    /// デバイス選択ダイアログ
    /// </summary>
    public interface ISelectDeviceDialogService
    {
        /// <summary>端末検索を始め、ダイアログを表示する (閉じるまで戻らない)</summary>
        void Show(ISelectDeviceDialogListener listener);

        ISelectDeviceDialogListener GetListener();

        /// <summary>
        /// Show does not return until the dialog closes, so Dismiss has to be called from code that
        /// runs while Show is waiting.
        /// </summary>
        void Dismiss();
    }
}
