// Stand-in for the maker's device search (Elravo.Functions.Device). No real scanner or printer is
// searched: the search finds the one configured stand-in device, over USB and over the network at
// the configured host (asked for by its address or its name), with a serial number, an ID for each
// connection, and the print, scan and copy functions it can do. ELRAVO_STANDIN_DEVICE names its model ("Stand-in Scanner" when unset) and
// ELRAVO_STANDIN_DEVICE_HOST its host name or address ("localhost", this machine, when unset).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Elravo.Common.Descriptor.Device;
using Elravo.Common.Descriptor.Element;

namespace Elravo.Functions.Device
{
    /// <summary>Where a running search is.</summary>
    public enum DeviceSearchStatus
    {
        Searching,
        Finished,
    }

    /// <summary>A device that a search found.</summary>
    public sealed class DeviceSearchResult
    {
        public DeviceSearchResult(DeviceInfoCapability deviceInfoCapability)
        {
            DeviceInfoCapability = deviceInfoCapability;
        }

        public DeviceInfoCapability DeviceInfoCapability { get; }
    }

    /// <summary>Searches the connections a condition names and reports each device found.</summary>
    public sealed class DeviceSearcher : IDisposable
    {
        private CancellationTokenSource cancellation;

        /// <summary>Starts a search in the background; a running search is stopped first. The stand-in reports all it has at once, fetching or not.</summary>
        public void Start(DiscoverCondition condition, Action<DeviceSearchStatus> onStatus, Action<DeviceSearchResult> onFound, bool fetchCapability = false)
        {
            Stop();
            cancellation = new CancellationTokenSource();
            var token = cancellation.Token;
            Task.Run(() =>
            {
                onStatus(DeviceSearchStatus.Searching);
                var network = condition.InterfaceList.Where(i => i == ConnectionType.Lan || i == ConnectionType.WirelessLan).ToList();
                var found = new[]
                {
                    condition.InterfaceList.Contains(ConnectionType.Usb) ? FindStandInDevice(ConnectionType.Usb, null) : null,
                    network.Count > 0 ? FindStandInDevice(network[0], condition.SearchAddressesList) : null,
                };
                foreach (var device in found.Where(d => d != null))
                {
                    if (token.IsCancellationRequested) return;
                    onFound(new DeviceSearchResult(device));
                }
                if (!token.IsCancellationRequested) onStatus(DeviceSearchStatus.Finished);
            }, token);
        }

        /// <summary>
        /// Asks a found device for its whole capability; the stand-in device reports at search
        /// all it has, so that is what comes back.
        /// </summary>
        public Task<DeviceInfoCapability> UpdateDeviceCapabilityAsync(DeviceInfoCapability deviceInfo)
        {
            return Task.FromResult(deviceInfo);
        }

        /// <summary>Stops the running search; nothing more is reported.</summary>
        public void Stop()
        {
            cancellation?.Cancel();
            cancellation = null;
        }

        public void Dispose()
        {
            Stop();
        }

        /// <summary>Whether a device is the stand-in device.</summary>
        internal static bool IsStandIn(DeviceInfoCapability deviceInfo) => deviceInfo != null && deviceInfo.ModelName == StandInModelName;

        /// <summary>The stand-in device's model: ELRAVO_STANDIN_DEVICE, or "Stand-in Scanner" when unset.</summary>
        internal static string StandInModelName
        {
            get
            {
                var model = Environment.GetEnvironmentVariable("ELRAVO_STANDIN_DEVICE");
                return string.IsNullOrEmpty(model) ? "Stand-in Scanner" : model;
            }
        }

        /// <summary>
        /// The stand-in device over one connection. Over the network it answers at the configured
        /// host, and only if that address is among the search addresses when any are given.
        /// </summary>
        private static DeviceInfoCapability FindStandInDevice(ConnectionType connection, IList<string> searchAddresses)
        {
            var connectionInfo = new DeviceConnectionInfo.Builder { Interface = connection };
            if (connection != ConnectionType.Usb)
            {
                var host = Environment.GetEnvironmentVariable("ELRAVO_STANDIN_DEVICE_HOST");
                host = string.IsNullOrEmpty(host) ? "localhost" : host;
                IPAddress address;
                try
                {
                    address = Dns.GetHostAddresses(host).FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork);
                }
                catch (SocketException)
                {
                    return null;
                }
                // A search by node name names the host itself.
                if (address == null || (searchAddresses.Count > 0 && !searchAddresses.Contains(address.ToString())
                    && !searchAddresses.Contains(host, StringComparer.OrdinalIgnoreCase)))
                {
                    return null;
                }
                connectionInfo.IpAddress = address.ToString();
                connectionInfo.NodeName = host;
            }
            // Its serial number is made from its model; each connection has an ID of its own.
            var serialNumber = "SN" + string.Concat(StandInModelName.Where(char.IsLetterOrDigit)).ToUpperInvariant();
            return new DeviceInfoCapability.Builder
            {
                ModelName = StandInModelName,
                SerialNumber = serialNumber,
                UniqueId = serialNumber + (connection == ConnectionType.Usb ? "-usb" : "-net"),
                ConnectionInfo = connectionInfo.Build(),
            }.AddSupportedFunctions(DeviceInfoCapability.Types.SupportFunction.Print).AddSupportedFunctions(DeviceInfoCapability.Types.SupportFunction.Scan)
                .AddSupportedFunctions(DeviceInfoCapability.Types.SupportFunction.Copy).Build();
        }
    }
}
