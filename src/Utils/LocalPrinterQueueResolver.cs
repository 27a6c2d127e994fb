/*
 * Finds which local Windows print queue belongs to a given device by pairing WMI Win32_Printer
 * rows with per-user registration subkeys under the current user's registry key. Queue reads can
 * be cached in a ten-second shared snapshot, while registrations are read fresh on each call. The
 * matching helpers narrow candidates by connection, MAC address, model, serial, port and driver,
 * and return a queue only when exactly one candidate remains. IsCapabilityQueueAvailable combines
 * the confirmed-queue, WSD-registration and model checks into one yes/no answer.
 */
namespace Elravo.UI.Wpf.Utils
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using Elravo.Common.Descriptor.Device;
    using Elravo.Common.Descriptor.Element;
    using Microsoft.Win32;
    using System.Management;

    internal static class LocalPrinterQueueResolver
    {
        /// <summary>
        /// Each subkey under this current-user key becomes one PrinterRegistration in
        /// ReadRegistrations.
        /// </summary>
        internal const string RegistrationPath = @"SOFTWARE\Brother\iPS\iPSDeviceInfo";
        /// <summary>
        /// Declared before sharedQueueSnapshot on purpose, because static initializers run in
        /// textual order; if the two were swapped, the snapshot would be built with a zero
        /// lifetime.
        /// </summary>
        internal static readonly TimeSpan QueueSnapshotLifetime = TimeSpan.FromSeconds(10);
        /// <summary>
        /// One cache shared by every caller of ReadQueuesShared, refilled by ReadQueues.
        /// </summary>
        private static readonly QueueSnapshot sharedQueueSnapshot =
            new QueueSnapshot(ReadQueues, QueueSnapshotLifetime);
        /// <summary>
        /// Registry value name that holds the registration's WSD port; ReadRegistrations reads it.
        /// </summary>
        internal const string WsdPrinterPortName = "WsdPrinterPortName";

        /// <summary>
        /// Immutable copy of the four Win32_Printer properties selected in ReadQueues.
        /// </summary>
        internal sealed class PrinterQueue
        {
            internal PrinterQueue(string name, string driverName, string portName, bool network)
            {
                Name = name;
                DriverName = driverName;
                PortName = portName;
                Network = network;
            }

            internal string Name { get; }

            internal string DriverName { get; }

            internal string PortName { get; }

            internal bool Network { get; }

            internal bool IsWsd
            {
                get { return IsWsdPort(PortName); }
            }
        }

        /// <summary>
        /// Immutable copy of the values of one registration subkey; any value that is missing or
        /// not a string is null.
        /// </summary>
        internal sealed class PrinterRegistration
        {
            internal PrinterRegistration(
                string sectionName,
                string modelName,
                string connection,
                string macAddress,
                string serialNumber,
                string printerName,
                string wsdPortName)
            {
                SectionName = sectionName;
                ModelName = modelName;
                Connection = connection;
                MacAddress = macAddress;
                SerialNumber = serialNumber;
                PrinterName = printerName;
                WsdPortName = wsdPortName;
            }

            internal string SectionName { get; }

            internal string ModelName { get; }

            internal string Connection { get; }

            internal string MacAddress { get; }

            internal string SerialNumber { get; }

            internal string PrinterName { get; }

            internal string WsdPortName { get; }
        }

        /// <summary>
        /// Thread-safe cache of one queue list that is re-read through the reader delegate once it
        /// goes stale.
        /// </summary>
        internal sealed class QueueSnapshot
        {
            private readonly Func<IReadOnlyList<PrinterQueue>> reader;
            private readonly TimeSpan lifetime;
            /// <summary>
            /// Clock delegate; when none is passed it defaults to DateTime.UtcNow, so callers can
            /// supply their own time source.
            /// </summary>
            private readonly Func<DateTime> utcNow;
            private readonly object snapshotLock = new object();
            private IReadOnlyList<PrinterQueue> queues;
            private DateTime readAt;

            internal QueueSnapshot(
                Func<IReadOnlyList<PrinterQueue>> reader,
                TimeSpan lifetime,
                Func<DateTime> utcNow = null)
            {
                this.reader = reader;
                this.lifetime = lifetime;
                this.utcNow = utcNow ?? (() => DateTime.UtcNow);
            }

            internal IReadOnlyList<PrinterQueue> Get()
            {
                lock (this.snapshotLock)
                {
                    var now = this.utcNow();
                    // The cache is refreshed if it was never filled, if the clock has moved back
                    // before the last read, or if its age has reached the lifetime. For example,
                    // with a read at t=0 s and a 10 s lifetime, Get at 9 s returns the cached list
                    // and Get at 10 s reads again.
                    if (this.queues == null || now < this.readAt || now - this.readAt >= this.lifetime)
                    {
                        // Both fields are assigned only after the reader returns, so an exception
                        // from the reader leaves the previous snapshot and its timestamp in place.
                        // The list is copied into a read-only wrapper before it is shared.
                        this.queues = this.reader().ToList().AsReadOnly();
                        this.readAt = now;
                    }

                    return this.queues;
                }
            }
        }

        internal static IReadOnlyList<PrinterQueue> ReadQueues()
        {
            var queues = new List<PrinterQueue>();
            using (var searcher = new ManagementObjectSearcher(
                "SELECT Name, DriverName, PortName, Network FROM Win32_Printer"))
            using (var results = searcher.Get())
            {
                foreach (ManagementObject result in results)
                {
                    // Each ManagementObject is disposed as soon as its four values have been
                    // copied.
                    using (result)
                    {
                        queues.Add(new PrinterQueue(
                            (string)result["Name"],
                            (string)result["DriverName"],
                            (string)result["PortName"],
                            (bool)result["Network"]));
                    }
                }
            }

            return queues;
        }

        /// <summary>
        /// The result can be up to QueueSnapshotLifetime old; call ReadQueues directly to get
        /// current state.
        /// </summary>
        internal static IReadOnlyList<PrinterQueue> ReadQueuesShared()
        {
            return sharedQueueSnapshot.Get();
        }

        internal static IReadOnlyList<PrinterRegistration> ReadRegistrations()
        {
            var registrations = new List<PrinterRegistration>();
            using (var registrationRoot = Registry.CurrentUser.OpenSubKey(RegistrationPath))
            {
                if (registrationRoot == null)
                {
                    // A missing registration root gives an empty list, not an error.
                    return registrations;
                }

                foreach (var sectionName in registrationRoot.GetSubKeyNames())
                {
                    using (var key = registrationRoot.OpenSubKey(sectionName))
                    {
                        if (key == null)
                        {
                            // A subkey that is enumerated and then gone aborts the whole read
                            // instead of being skipped.
                            throw new IOException("Printer registration disappeared: " + sectionName);
                        }

                        // DeviceName is preferred and ModelName is the fallback; the registry
                        // value Interface becomes Connection.
                        registrations.Add(new PrinterRegistration(
                            sectionName,
                            key.GetValue("DeviceName") as string ?? key.GetValue("ModelName") as string,
                            key.GetValue("Interface") as string,
                            key.GetValue("MacAddress") as string,
                            key.GetValue("SerialNO") as string,
                            key.GetValue("PrinterName") as string,
                            key.GetValue(WsdPrinterPortName) as string));
                    }
                }
            }

            return registrations;
        }

        internal static bool IsWsdPort(string portName)
        {
            // The prefix test ignores case, so "wsd-abc" counts as a WSD port, while null, empty
            // or any other prefix does not.
            return !string.IsNullOrEmpty(portName)
                && portName.StartsWith("WSD-", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Rejects the pair unless the device is on LAN, the registration says "LAN" or "WLAN",
        /// both MAC addresses are present and equal ignoring case, and the registration model
        /// equals the device model either as is or with every occurrence of the Replace literal
        /// removed.
        /// </summary>
        internal static bool MatchesWsdDevice(
            DeviceInfoCapability device,
            PrinterRegistration registration)
        {
            if (device.ConnectionInfo.Interface != ConnectionType.Lan
                || (registration.Connection != "LAN" && registration.Connection != "WLAN")
                || string.IsNullOrEmpty(device.ConnectionInfo.MacAddress)
                || string.IsNullOrEmpty(registration.MacAddress)
                || !string.Equals(
                    device.ConnectionInfo.MacAddress,
                    registration.MacAddress,
                    StringComparison.OrdinalIgnoreCase)
                || (registration.ModelName != device.ModelName
                    && registration.ModelName != device.ModelName?.Replace("Brother ", string.Empty)))
            {
                return false;
            }

            // The serial number decides only when both sides have one; if either is empty, the MAC
            // and model checks above are enough.
            return string.IsNullOrEmpty(device.SerialNumber)
                || string.IsNullOrEmpty(registration.SerialNumber)
                || device.SerialNumber == registration.SerialNumber;
        }

        internal static PrinterQueue FindWsdQueue(
            DeviceInfoCapability device,
            IReadOnlyList<PrinterQueue> queues,
            IReadOnlyList<PrinterRegistration> registrations)
        {
            // Exactly one matching registration is needed; with zero or several, no queue is
            // chosen, because the device cannot be tied to a single registration.
            var registrationMatches = registrations
                .Where(registration => MatchesWsdDevice(device, registration))
                .ToArray();
            if (registrationMatches.Length != 1)
            {
                return null;
            }

            var registration = registrationMatches[0];
            // The registration must name its printer and store a port that passes IsWsdPort before
            // any queue is compared with it.
            if (!IsWsdPort(registration.WsdPortName) || string.IsNullOrEmpty(registration.PrinterName))
            {
                return null;
            }

            // A queue qualifies only if it is itself on a WSD port, has the registered name, has
            // the registered port (compared ignoring case), and has a driver that passes
            // MatchesDriver; a second qualifying queue makes the result null.
            var matches = queues.Where(queue =>
                queue.IsWsd
                && queue.Name == registration.PrinterName
                && string.Equals(
                    queue.PortName,
                    registration.WsdPortName,
                    StringComparison.OrdinalIgnoreCase)
                && MatchesDriver(device, queue))
                .ToArray();
            return matches.Length == 1 ? matches[0] : null;
        }

        internal static PrinterQueue FindConfirmedQueue(
            DeviceInfoCapability device,
            string queueName,
            bool printCapabilityUpdated,
            IReadOnlyList<PrinterQueue> queues)
        {
            // A queue name is trusted only after the print capability was updated; otherwise no
            // queue counts as confirmed.
            if (!printCapabilityUpdated || string.IsNullOrEmpty(queueName))
            {
                return null;
            }

            // Because && binds tighter than ||, a non-WSD queue needs only its name and driver to
            // match, while a WSD queue also needs a LAN device with a MAC address.
            var matches = queues.Where(queue =>
                queue.Name == queueName
                && MatchesDriver(device, queue)
                && (!queue.IsWsd
                    || device.ConnectionInfo.Interface == ConnectionType.Lan
                    && !string.IsNullOrEmpty(device.ConnectionInfo.MacAddress)))
                .ToArray();
            return matches.Length == 1 ? matches[0] : null;
        }

        internal static bool IsKnownWsdName(
            string name,
            IReadOnlyList<PrinterQueue> queues,
            IReadOnlyList<PrinterRegistration> registrations)
        {
            // A registration counts if its WSD port value is merely non-empty; unlike
            // FindWsdQueue, it is not checked with IsWsdPort.
            return !string.IsNullOrEmpty(name)
                && (queues.Any(queue => queue.Name == name && queue.IsWsd)
                    || registrations.Any(registration =>
                        registration.PrinterName == name
                        && !string.IsNullOrEmpty(registration.WsdPortName)));
        }

        internal static bool IsCapabilityQueueAvailable(
            DeviceInfoCapability device,
            string queueName,
            bool printCapabilityUpdated,
            IReadOnlyList<PrinterQueue> queues,
            IReadOnlyList<PrinterRegistration> registrations)
        {
            if (string.IsNullOrEmpty(queueName))
            {
                return false;
            }

            // A confirmed non-WSD queue does not return true here; it falls through to the name
            // and model checks below.
            if (FindConfirmedQueue(device, queueName, printCapabilityUpdated, queues)?.IsWsd == true)
            {
                return true;
            }

            // A name known to belong to a WSD queue is accepted only when the device's single WSD
            // queue has that exact name, so a WSD queue of another device with the same name is
            // refused.
            if (IsKnownWsdName(queueName, queues, registrations))
            {
                var wsdQueue = FindWsdQueue(device, queues, registrations);
                return wsdQueue != null && wsdQueue.Name == queueName;
            }

            // The last check needs a model match; an IPP driver alone, which MatchesDriver would
            // accept, is not enough here.
            return queues.Any(queue => queue.Name == queueName && MatchesModel(device, queue));
        }

        internal static bool MatchesModel(DeviceInfoCapability device, PrinterQueue queue)
        {
            // string.Contains is ordinal and case-sensitive, so model "X100" matches driver
            // "Series X100 Driver" but not "series x100 driver".
            return !string.IsNullOrEmpty(device.ModelName)
                && !string.IsNullOrEmpty(queue.DriverName)
                && queue.DriverName.Contains(device.ModelName);
        }

        internal static bool MatchesDriver(DeviceInfoCapability device, PrinterQueue queue)
        {
            // Any driver whose name contains "IPP" is accepted whatever the model, so a generic
            // IPP queue can stand in for the device.
            return MatchesModel(device, queue) || IsIppDriver(queue.DriverName);
        }

        internal static string GetMonitorDriverName(PrinterQueue queue)
        {
            // Only queues whose driver name contains "Microsoft IPP" get a monitor name; for a
            // queue named "Office" it is "Office IPP", and every other input gives null.
            return queue == null
                || string.IsNullOrEmpty(queue.Name)
                || string.IsNullOrEmpty(queue.DriverName)
                || !queue.DriverName.Contains("Microsoft IPP")
                ? null
                : queue.Name + " IPP";
        }

        internal static bool IsIppDriver(string driverName)
        {
            // The test is case-sensitive, so "ipp" in a driver name does not count.
            return !string.IsNullOrEmpty(driverName) && driverName.Contains("IPP");
        }
    }
}
