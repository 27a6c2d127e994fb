/*
 * Checks whether a device's scan button is tied to this app, given the device context and a scan
 * key app string.
 */
namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// デバイスのスキャンボタンがこのアプリに結び付いているか
    /// </summary>
    public interface IScanKeySettingCheckService
    {
        bool IsScanKeySettingValid(DeviceContext context, string scanKeyApp);
    }
}
