/*
 * Checks whether a device's stored IPv4 address still matches what DNS resolves for its node name,
 * flushing the local DNS resolver cache first so the lookup is fresh. The tuple holds a match flag
 * and the address to use. On a match that is the stored address; otherwise it is the first IPv4
 * address DNS returns. Any failure is logged and reported as a match on the stored address,
 * including an unparsable stored address or a name with no IPv4 results.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Org.BouncyCastle.Security;
using Elravo.Common;
using Elravo.Common.Descriptor.Device;
using Elravo.Common.Log;
using Elravo.UI.Core.Services;

namespace Elravo.UI.Wpf.Services
{
    public class CheckDeviceInfoService : ICheckDeviceInfoService
    {
        /// <summary>
        /// Has valid IP address
        /// </summary>
        /// <param name="deviceInfoCapability"></param>
        /// <returns>
        /// Item1 : True/False = Has valid address/Not have valid address
        /// Item2 : IP Address
        /// </returns>
        public (bool, string) HasValidIPAddress(DeviceInfoCapability deviceInfoCapability)
        {
            try
            {
                // Flush DNS Resolver Cache
                DnsService.DnsFlushResolverCache();

                // Get the host entry using the hostname
                IPHostEntry nodeIP = Dns.GetHostEntry(deviceInfoCapability.ConnectionInfo.NodeName);

                if (nodeIP.AddressList.Where(a => a.AddressFamily == AddressFamily.InterNetwork).Contains(IPAddress.Parse(deviceInfoCapability.ConnectionInfo.IpAddress)))
                {
                    // The IP address is valid
                    return (true, deviceInfoCapability.ConnectionInfo.IpAddress);
                }
                else
                {
                    // The first IPv4 address in DNS order becomes the suggested replacement.
                    foreach (IPAddress ip in nodeIP.AddressList)
                    {
                        if (ip.AddressFamily == AddressFamily.InterNetwork)
                        {
                            return (false, ip.ToString());
                        }
                    }

                    // This exception is caught by the handler below, so callers get (true, stored
                    // address) rather than an exception.
                    throw new InvalidParameterException("Can't get valid address at all");
                }
            }
            catch (Exception e)
            {
                // The log task is discarded rather than awaited, so the result returns without
                // waiting for the write.
                _ = LogOutput.LogWriteAsync(LogOutput.Event.Error, "Exception in HadValidIPAddress()  " + e.Message, object1: deviceInfoCapability, object2: e).ConfigureAwait(false);
                return (true, deviceInfoCapability.ConnectionInfo.IpAddress);
            }
        }
    }
}
