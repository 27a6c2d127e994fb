/*
 * Returns the system proxy, giving it the current user's default network credentials so that
 * proxies requiring authentication accept requests. A null proxy is returned unchanged.
 */
using Elravo.Libraries.Common.Cloud;
using System.Net;

namespace Elravo.UI.Wpf.Services.Cloud
{
    public class WebProxyHandler : IWebProxyHandler
    {
        public IWebProxy GetWebProxy()
        {
            var webProxy = WebRequest.GetSystemWebProxy();
            if (webProxy != null)
            {
                webProxy.Credentials = CredentialCache.DefaultNetworkCredentials;
            }
            return webProxy;
        }
    }
}
