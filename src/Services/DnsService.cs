using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using Elravo.Common.Log;
using Elravo.UI.Core.Services;

namespace Elravo.UI.Wpf.Services
{
    /// <summary>
    /// Flushes the system DNS cache before every lookup, so the answer reflects current records.
    /// </summary>
    internal class DnsService : IDnsService
    {
        [DllImport("dnsapi.dll", EntryPoint = "DnsFlushResolverCache")]
        internal static extern uint DnsFlushResolverCache();

        /**
          Resolve nodeName to IP address

          @param nodeName A string representing the node name of a target.
          @return If resolution is done, IP address of v4.
                  If resolution fails, null.
         */
        public string GetIPAddress(string nodeName)
        {
            try
            {
                DnsFlushResolverCache();

                // Takes the first IPv4 address. A host with only IPv6 addresses makes First throw,
                // and the method then returns null.
                return Dns.GetHostEntry(nodeName).AddressList.First(a => a.AddressFamily == AddressFamily.InterNetwork).ToString();
            }
            catch (Exception e)
            {
                // The log write is not awaited, so resolution never waits on logging.
                LogOutput.LogWriteAsync(LogOutput.Event.Error, $"Failed to resolve {nodeName} to IP address .{e.Message}", 8, null,
                    new object[] { nodeName, e }).ConfigureAwait(false);
                return null;
            }
        }

        /**
          Get the principal value DNS host name string
         */
        public string GetHostName()
        {
            return Dns.GetHostName();
        }
    }
}
