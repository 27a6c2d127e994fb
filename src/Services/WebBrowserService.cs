/*
 * Gives the URI to the Windows shell, so that its registered default handler opens it.
 */
using Elravo.UI.Core.Services;
using System.Diagnostics;

namespace Elravo.UI.Wpf.Services
{
    public class WebBrowserService : IWebBrowserService
    {
        public void Open(string uri)
        {
            Process.Start(new ProcessStartInfo(uri) { UseShellExecute = true });
        }
    }
}
