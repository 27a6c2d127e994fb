// Stand-in for the maker's device status library (Elravo.Functions.Device). Only the
// stand-in device answers: it is ready (status code "0") and reports no subscription; any other
// device cannot be reached.
using System;
using System.Globalization;
using System.Threading.Tasks;
using Elravo.Common.Descriptor.Device;
using Elravo.Common.Error;

namespace Elravo.Functions.Device
{
    /// <summary>The status a device reports.</summary>
    public class DeviceStatus
    {
        /// <summary>The device's subscription (plan) state.</summary>
        public class SubscInformationClass
        {
            /// <summary>"On" while the device runs in subscription mode.</summary>
            public string InSubscriptionMode { get; set; }
        }

        /// <summary>The state of one supply (ink, toner, drum...).</summary>
        public class SupplyStatus
        {
        }

        /// <summary>"0" when the device is ready; other codes name its error.</summary>
        public string StatusCode { get; set; }

        /// <summary>Null when the device reports no subscription.</summary>
        public SubscInformationClass SubscInformation { get; set; }
    }

    /// <summary>The answer to a status request.</summary>
    public class DeviceStatusResult
    {
        public DeviceStatus DeviceStatus { get; set; }
    }

    public class DeviceStatusProvider2
    {
        private readonly bool reachable;

        private DeviceStatusProvider2(bool reachable)
        {
            this.reachable = reachable;
        }

        /// <summary>Opens the device; the error code says whether it can be reached.</summary>
        public static Task<(ElravoCoreErrorCode, DeviceStatusProvider2)> Create(DeviceInfoCapability deviceInfo, CultureInfo culture,
            TimeSpan timeout = default(TimeSpan), bool useBrYnSvc = false)
        {
            var reachable = deviceInfo != null && deviceInfo.ModelName == DeviceSearcher.StandInModelName;
            var code = reachable ? ElravoCoreErrorCode.Success : ElravoCoreErrorCode.AppCommunicationError;
            return Task.FromResult((code, new DeviceStatusProvider2(reachable)));
        }

        /// <summary>The device's status; null when it cannot be reached.</summary>
        public Task<DeviceStatusResult> GetDeviceStatus(bool includeSubscription)
        {
            return Task.FromResult(reachable ? new DeviceStatusResult { DeviceStatus = new DeviceStatus { StatusCode = "0" } } : null);
        }
    }
}
