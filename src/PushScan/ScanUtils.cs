/*
 * Finds a scanner by device discovery and reads its scan capability. GetDeviceInfoByDeviceSearch
 * starts a DeviceSearcher with a condition from CreateDiscoveryCondition, then blocks until a
 * result callback signals a match or ten seconds pass. CreateScanCapability queries a ScanProvider
 * for the found device and waits on its task. Both public helpers log exceptions and return null
 * instead of throwing.
 */
using Elravo.Common.Descriptor.BaseFunc;
using Elravo.Common.Descriptor.Device;
using Elravo.Common.Descriptor.Element;
using Elravo.Common.DI;
using Elravo.Common.Log;
using Elravo.Functions.BaseFunc;
using Elravo.Functions.Device;
using Elravo.Libraries.Common.Device;
using Elravo.Libraries.Shared;
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using static Elravo.Common.Log.LogOutput;

namespace Elravo.UI.Wpf.PushScan
{
    public class ScanUtils
    {
        /// <summary>
        /// Over USB, only a result whose vendor and product IDs both match is accepted. Over the
        /// network, any result is accepted and releases the wait. Returns null on timeout or
        /// exception.
        /// </summary>
        internal static DeviceInfoCapability? GetDeviceInfoByDeviceSearch(int vidInt, int pidInt, string hint, bool viaNetwork)
        {
            try
            {
                DeviceInfoCapability? retDevInfo = null;

                // No device info in history
                LogOutput.GetInstance().WriteAsync(LogOutput.Event.Info, " No device info in history", 1u).Wait();
                // Registers the icon type before searching, because the discovery condition asks
                // the searcher to fetch device icons.
                RDI.RegisterType<IDeviceIcon, DeviceIcon>();

                using (DeviceSearcher searcher = new DeviceSearcher())
                using (ManualResetEventSlim mre = new ManualResetEventSlim(false))
                {
                    // An empty hint becomes null, so no DNS lookup is made. The first callback
                    // does nothing.
                    searcher.Start(
                        CreateDiscoveryCondition(
                            viaNetwork,
                            string.IsNullOrEmpty(hint)? null : hint,
                            true),
                        (s) => { },
                        (r) =>
                        {
                            if (!viaNetwork)
                            {
                                if (r.DeviceInfoCapability.ConnectionInfo.VendorId == vidInt &&
                                    r.DeviceInfoCapability.ConnectionInfo.ProductId == pidInt)
                                {
                                    // device info from device search
                                    retDevInfo = r.DeviceInfoCapability;
                                    mre.Set();
                                }
                            }
                            else
                            {
                                retDevInfo = r.DeviceInfoCapability;
                                mre.Set();
                            }
                        },
                        true);

                    // Waits at most 10000 ms. After a timeout, retDevInfo stays null unless a
                    // matching result arrived, and the searcher is then disposed.
                    mre.Wait(10000);
                }

                return retDevInfo;
            }
            catch (Exception ex)
            {
                LogOutput.GetInstance().WriteAsync(LogOutput.Event.Error, "Unexpected exceptiopn " + ex.ToString(), 8u).Wait();
            }

            return null;
        }

        /// <summary>
        /// Searches one interface: Wi-Fi for network, USB otherwise. A given node name is resolved
        /// through DNS and only its IPv4 addresses become search targets.
        /// </summary>
        private static DiscoverCondition CreateDiscoveryCondition(bool network, string? searchNodeName = null, bool enableFetchIconData = false)
        {
            DiscoverCondition.Builder builder = DiscoverCondition.CreateBuilder();
            builder.SetEnableFetchDeviceIcon(enableFetchIconData);
            if (network)
            {
                builder.AddInterface(ConnectionType.Wifi);
            }
            else
            {
                builder.AddInterface(ConnectionType.Usb);
            }

            if (searchNodeName != null)
            {
                try
                {
                    foreach (var ipAddress in Dns.GetHostEntry(searchNodeName).AddressList)
                    {
                        if (ipAddress.AddressFamily == AddressFamily.InterNetwork)
                        {
                            builder.AddSearchAddresses(ipAddress.ToString());
                        }
                    }
                }
                catch
                {
                    // ignore
                }
            }

            return builder.Build();
        }

        /// <summary>
        /// Returns null for a null device or on any exception. Result blocks on the capability
        /// task, so a failure there comes through as an AggregateException and is logged.
        /// </summary>
        internal static ScanCapability? CreateScanCapability(DeviceInfoCapability deviceInfo)
        {
            try
            {
                if (deviceInfo != null)
                {
                    using (ScanProvider scanProv = new ScanProvider(deviceInfo))
                    {
                        return scanProv.GetScanCapability().Result;
                    }
                }
            }
            catch (Exception ex)
            {
                LogOutput.LogWriteAsync(LogOutput.Event.Error, String.Format("Unhandled exception {0}", ex), 8u,
                    null, LogOutput.oc(ex)).Wait();
            }
            return null;
        }
    }
}
