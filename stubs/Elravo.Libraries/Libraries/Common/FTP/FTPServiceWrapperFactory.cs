// Stand-in for the maker's FTP client factory (Elravo.Libraries.Common.FTP, WinDesktop.FTP): the
// program registers it and calls none of its members.
namespace Elravo.Libraries.Common.FTP
{
    public interface IFTPServiceWrapperFactory { }
}

namespace Elravo.Libraries.WinDesktop.FTP
{
    public class FTPServiceWrapperFactory : Common.FTP.IFTPServiceWrapperFactory { }
}
