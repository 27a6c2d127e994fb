using Elravo.Common.Error;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// USB で接続したデバイスの Web ページに届く橋渡し
    /// </summary>
    public interface IHttpToUsbBridgeService
    {
        /// <summary> 橋渡しが使えるか </summary>
        ElravoCoreErrorCode CheckConnection();

        /// <summary> ベンダーIDとプロダクトIDのデバイスの Web ページの URL </summary>
        (ElravoCoreErrorCode, string) GetUrl(string vendorId, string productId);
    }
}
