/*
 * Links a device to a cloud account asynchronously. It takes a callback that closes the link view,
 * gives a way to abort the link, and has a flag for a view that is closing.
 */
using System;
using System.Threading.Tasks;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// サービスの設定(デバイスとアカウントの結び付け)
    /// </summary>
    public interface IServiceSetupBase
    {
        Task LinkBocBol(DeviceContext context, Action bocBolLinkDismiss);
        Task AbortLinkBocBol();
        bool IsClosingBocBolLinkView { get; set; }
    }
}
