/*
 * Bridge to a USB device's web page that always reports a USB connection failure; GetUrl pairs
 * that failure with an empty URL, whatever ids are passed.
 */
using Elravo.Common.Error;
using Elravo.UI.Core.Services;

namespace Elravo.UI.Wpf.Services.Bridge
{
    /// <summary>
    /// USB で接続したデバイスの Web ページへの橋渡し。橋渡しをするプログラムはこのプログラムとは別のもので、
    /// ここにはないので、いつも使えないと答える
    /// </summary>
    public class HttpToUsbBridgeService : IHttpToUsbBridgeService
    {
        public ElravoCoreErrorCode CheckConnection()
        {
            return ElravoCoreErrorCode.DeviceUsbConnectionFailedError;
        }

        public (ElravoCoreErrorCode, string) GetUrl(string vendorId, string productId)
        {
            return (ElravoCoreErrorCode.DeviceUsbConnectionFailedError, string.Empty);
        }
    }
}
