/*
 * Lists how a device was selected; None is the enum's default value.
 */
namespace Elravo.UI.Core.ValueObjects
{
    /// <summary>
    /// デバイスの選び方(接続)
    /// </summary>
    public enum DeviceSelectState
    {
        None,
        Usb,
        Id,
        Ip,
    }
}
