/*
 * Restore reads the bid value read-only from the local-machine key and returns an empty string
 * when the key or value is missing. Store writes nothing and returns its argument.
 */
using Microsoft.Win32;
using Elravo.UI.Core.Services;

namespace Elravo.UI.Wpf.Services
{
    public class BIDHandlerService : IBIDHandlerService
    {
        private const string regPath = @"Software\Rendatix";
        private const string key = "bid";

        public string Restore()
        {
            using (var regKey = Registry.LocalMachine.OpenSubKey(regPath, false))
            {
                return (string)regKey?.GetValue(key) ?? string.Empty;
            }
        }

        public string Store(string bid)
        {
            return bid;
        }
    }
}
