/*
 * Categories of failure when linking a device to an account. NormalError is zero, so an unset
 * value falls into the general category.
 */
namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// デバイスをアカウントに結び付けられなかった理由の種類(エラーコードから)
    /// </summary>
    public enum SetupErrorType
    {
        NormalError,
        Authorize,
        RBoxOrMarsSocketConnect,
        ReceiveRBoxInfoResponse,
        RBoxProcessing,
        Proxy,
        ConnectionError,
        Datetime,
    }
}
