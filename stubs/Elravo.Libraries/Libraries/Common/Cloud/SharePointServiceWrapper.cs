// Stand-in for the maker's SharePoint client (Elravo.Libraries.Common.Cloud). Whether it is
// registered decides whether saving to SharePoint is offered.
namespace Elravo.Libraries.Common.Cloud
{
    public interface ISharePointServiceWrapper
    {
    }
}
