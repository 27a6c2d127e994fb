// Stand-in for the maker's cloud storage library (Elravo.Libraries.Common.Cloud): what it asks of
// the application (OAuth parameters of each cloud service, the page shown after sign-in, the proxy).
using System.Net;
using Elravo.Common.Descriptor.Element;

namespace Elravo.Libraries.Common.Cloud
{
    /// <summary>The OAuth client of the application at each cloud service.</summary>
    public interface ICloudParameterHandler
    {
        string GetClientId(CloudServiceType type);
        string GetClientSecret(CloudServiceType type);
        string GetRedirectUrl(CloudServiceType type);
    }

    /// <summary>How a sign-in ended.</summary>
    public enum MessageType
    {
        Completed,
        Error,
        Cancel,
    }

    /// <summary>The page the browser shows when a sign-in ends.</summary>
    public interface ICloudRedirectHTMLHandler
    {
        string GetRedirectHTML(MessageType type);
    }

    /// <summary>The proxy the cloud requests go through.</summary>
    public interface IWebProxyHandler
    {
        IWebProxy GetWebProxy();
    }
}
