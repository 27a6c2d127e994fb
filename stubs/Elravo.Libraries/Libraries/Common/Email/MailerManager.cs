// Stand-in for the maker's mail program helper (Elravo.Libraries.Common.Email): the mail programs
// on this machine that can send a message, as the system's mail client registration names them.
using System.Collections.Generic;
using Microsoft.Win32;

namespace Elravo.Libraries.Common.Email
{
    public interface IMailerManager
    {
        /// <summary>The registered default mail program, if any.</summary>
        IList<string> GetSupportedMailers();
    }

    public class MailerManager : IMailerManager
    {
        private const string MailClientsKey = @"SOFTWARE\Clients\Mail";

        public IList<string> GetSupportedMailers()
        {
            var mailers = new List<string>();
            foreach (var root in new[] { Registry.CurrentUser, Registry.LocalMachine })
            {
                using (var key = root.OpenSubKey(MailClientsKey))
                {
                    if (key?.GetValue(null) is string name && name.Length > 0 && !mailers.Contains(name))
                    {
                        mailers.Add(name);
                    }
                }
            }
            return mailers;
        }
    }
}
