/*
 * Declares an asynchronous check on a device context that returns two named flags: one for the
 * thank-you page and one for the operation log guidance.
 */
using System.Threading.Tasks;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// 初めてつないだデバイスに、お礼のページとログの送信の案内が要るか
    /// </summary>
    public interface ICheckRequireBOCandThankyouPageService
    {
        Task<(bool requireThankyouPageOut, bool requireBOCLogOut)> CheckAsync(DeviceContext deviceContext);
    }
}
