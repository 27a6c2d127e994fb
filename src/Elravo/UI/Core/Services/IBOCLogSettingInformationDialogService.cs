/*
 * Declares showing the operation log guidance dialog with a privacy policy URL and a device
 * capability, and closing that dialog.
 */
using Elravo.Common.Descriptor.Device;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// 稼働ログ設定の案内ダイアログ
    /// </summary>
    public interface IBOCLogSettingInformationDialogService
    {
        void Show(string bocLogPrivacyPolicyURL, DeviceInfoCapability deviceInfoCapability);
        void Dismiss();
    }
}
