/*
 * Device status levels; Offline is 0 and so the default.
 */
namespace Elravo.UI.Core.ValueObjects
{
    /// <summary>
    /// デバイスの状態の種類
    /// </summary>
    public enum DeviceStatusType
    {
        Offline,
        Online,
        Warning,
        Error,
    }
}
