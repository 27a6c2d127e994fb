// Stand-in for the maker's SharePoint and web storage clients (Elravo.Libraries.Common.Cloud,
// Libraries.Cloud, WinDesktop.Cloud). Whether the SharePoint client is registered decides whether
// saving to SharePoint is offered; no member of them is called by the program.
namespace Elravo.Libraries.Common.Cloud
{
    public interface ISharePointServiceWrapper
    {
    }

    public interface ISharePointOnlineServiceWrapper { }

    public interface IWebStorageServiceWrapperFactory { }
}

namespace Elravo.Libraries.Cloud
{
    public class SharePointServiceWrapper : Common.Cloud.ISharePointServiceWrapper { }

    public class SharePointOnlineServiceWrapper : Common.Cloud.ISharePointOnlineServiceWrapper { }
}

namespace Elravo.Libraries.WinDesktop.Cloud
{
    public class WebStorageServiceWrapperFactory : Common.Cloud.IWebStorageServiceWrapperFactory { }
}
