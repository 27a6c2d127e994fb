using System.Diagnostics;
using System.Reflection;
using Elravo.UI.Core;

namespace Elravo.UI.Wpf.Services
{
    public class ApplicationInformationService : IApplicationInformationService
    {
        private System.Diagnostics.FileVersionInfo fileVersionInfo;

        public ApplicationInformationService()
        {
            // GetExecutingAssembly is the assembly holding this code, not necessarily the entry
            // executable.
            string path = Assembly.GetExecutingAssembly().Location;
            fileVersionInfo = FileVersionInfo.GetVersionInfo(path);
        }

        public string GetVersion()
        {
            return fileVersionInfo.ProductVersion;
        }

        public string GetCopyright()
        {
            return fileVersionInfo.LegalCopyright;
        }

        public string GetProductName()
        {
            return fileVersionInfo.ProductName;
        }

        public string GetCompanyName()
        {
            return fileVersionInfo.CompanyName;
        }
    }
}
