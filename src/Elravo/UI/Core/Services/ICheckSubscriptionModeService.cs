/*
 * Declares an asynchronous yes-or-no check of subscription mode for a device context.
 */
using System.Threading.Tasks;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// デバイスがサブスクリプション(プラン)のモードで動いているか
    /// </summary>
    public interface ICheckSubscriptionModeService
    {
        Task<bool> CheckSubscriptionMode(DeviceContext context);
    }
}
