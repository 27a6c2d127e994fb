/*
 * Declares showing the error dialog of the operation log setting for a given device capability,
 * and closing that dialog.
 */
using Elravo.Common.Descriptor.Device;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// 稼働ログ設定のエラーメッセージダイアログ
    /// </summary>
    public interface IBOCLogSettingErrorMessageDialogService
    {
        void Show(DeviceInfoCapability deviceInfoCapability);
        void Dismiss();
    }
}
