using Elravo.UI.Core.Services;
using System.Reflection;

namespace Elravo.UI.Wpf.Services
{
    public class UserAgentService : IUserAgentService
    {
        public string Get()
        {
            try
            {
                var version = Assembly.GetExecutingAssembly().GetName().Version;

                if (version != null)
                {
                    return $"iPSDesktop/{version.Major}.{version.Minor}.{version.Build}";
                }
            }
            catch
            {
            }

            // This fixed string is used when the version is null or reading it throws.
            return "iPSDesktop/15.1.0";
        }
    }
}
