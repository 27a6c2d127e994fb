// Stand-in for the maker's device status library (Elravo.Functions.Device), with the device's log
// sending service (BocProvider). Only the stand-in device answers: it reports that it is ready, and
// no subscription, supplies, page counter, replacement counts or log sending service; any other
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

            /// <summary>"On" while the device is rented under the eco plan.</summary>
            public string IsEcoProRental { get; set; }
        }

        /// <summary>A code with its name, as the device reports it.</summary>
        public class IdName
        {
            public string ID { get; set; }

            public string Name { get; set; }
        }

        /// <summary>The state of one supply (ink, toner, drum...).</summary>
        public class SupplyStatus
        {
            /// <summary>Which supply: the colour of ink or toner, drum, ...</summary>
            public IdName SupplyType { get; set; }

            /// <summary>Its state code (near end, empty, not genuine, ...).</summary>
            public IdName SupplyStatusType { get; set; }

            /// <summary>Remaining amount in percent; null when not reported.</summary>
            public string CurrentNum { get; set; }

            /// <summary>Remaining drum life in percent; null when not reported.</summary>
            public string DrumLife { get; set; }

            /// <summary>Remaining life of a drum that is a supply of its own; null when not reported.</summary>
            public string SingleDrumLife { get; set; }

            /// <summary>The supply type this genuine-status entry is about.</summary>
            public string GenuineColor { get; set; }

            /// <summary>Whether the supply is genuine, as a code.</summary>
            public string GenuineType { get; set; }
        }

        /// <summary>A code, as the device reports it.</summary>
        public class CodeClass
        {
            public int ID { get; set; }
        }

        /// <summary>The supplies the device reports.</summary>
        public class SuppliesClass
        {
            public SupplyStatus[] SupplyStatus { get; set; }
        }

        /// <summary>"0" when the device has no state to report; other codes name its state (ready, warnings, errors).</summary>
        public string StatusCode { get; set; }

        /// <summary>How the device gets its supplies; null when not reported.</summary>
        public CodeClass SupplyMethodType { get; set; }

        /// <summary>Null when the device reports no supplies.</summary>
        public SuppliesClass Supplies { get; set; }

        /// <summary>Null when the device reports no subscription.</summary>
        public SubscInformationClass SubscInformation { get; set; }
    }

    /// <summary>The answer to a status request.</summary>
    public class DeviceStatusResult
    {
        public DeviceStatus DeviceStatus { get; set; }
    }

    /// <summary>The device's page counter.</summary>
    public class TotalPageInformation
    {
        /// <summary>The number of pages printed so far; null when the device keeps no counter.</summary>
        public string TotalPageInfo { get; set; }
    }

    /// <summary>The device's firmware: its model, serial number, spec and the version of each firmware part.</summary>
    public class DeviceFirmwareInformation
    {
        public class FirmVersionEntry
        {
            public string FirmID { get; set; }
            public string Version { get; set; }
        }

        public class FirmVersionList
        {
            public FirmVersionEntry[] FirmVersion { get; set; } = new FirmVersionEntry[0];
        }

        public string ModelName { get; set; }
        public string Serial { get; set; }
        public string Spec { get; set; }
        public FirmVersionList FirmVersions { get; set; } = new FirmVersionList();
    }

    /// <summary>How often the device's inks or toners were replaced.</summary>
    public class ReplaceCountInformation
    {
        public class Counts
        {
            public int BlackInkTonnerReplaceCount { get; set; }
            public int CyanInkTonnerReplaceCount { get; set; }
            public int MagentaInkTonnerReplaceCount { get; set; }
            public int YellowInkTonnerReplaceCount { get; set; }
        }

        public Counts ReplaceCountInfo { get; set; }
    }

    /// <summary>The country the device is made for.</summary>
    public class LocalizationCountryInformation
    {
        /// <summary>Empty when the device does not say.</summary>
        public string LocalizationCountry { get; set; }
    }

    /// <summary>The device's automatic firmware update setting.</summary>
    public class FirmwareUpdateSetupResult
    {
        public FirmwareUpdateSetup FirmwareUpdateSetup { get; set; }
    }

    public class DeviceStatusProvider2 : IDisposable
    {
        /// <summary>The stand-in device's automatic firmware update setting.</summary>
        internal static FirmwareUpdateSetup StandInFirmwareUpdateSetup { get; set; } = new FirmwareUpdateSetup();

        /// <summary>The code of a device that is ready (connected, no warning or error).</summary>
        private const string ReadyStatusCode = "10001";

        private readonly bool reachable;

        private DeviceStatusProvider2(bool reachable)
        {
            this.reachable = reachable;
        }

        /// <summary>Opens the device; the error code says whether it can be reached.</summary>
        public static Task<(ElravoCoreErrorCode, DeviceStatusProvider2)> Create(DeviceInfoCapability deviceInfo, CultureInfo culture,
            TimeSpan timeout = default(TimeSpan), bool useBrYnSvc = false)
        {
            var reachable = DeviceSearcher.IsStandIn(deviceInfo);
            var code = reachable ? ElravoCoreErrorCode.Success : ElravoCoreErrorCode.AppCommunicationError;
            return Task.FromResult((code, new DeviceStatusProvider2(reachable)));
        }

        /// <summary>The device's status; null when it cannot be reached.</summary>
        public Task<DeviceStatusResult> GetDeviceStatus(bool includeSubscription)
        {
            return Task.FromResult(reachable ? new DeviceStatusResult { DeviceStatus = new DeviceStatus { StatusCode = ReadyStatusCode } } : null);
        }

        public void Dispose()
        {
        }

        /// <summary>The country the device is made for; the stand-in device does not say, and an unreachable device gives null.</summary>
        public Task<LocalizationCountryInformation> GetLocalizationCountry()
        {
            return Task.FromResult(reachable ? new LocalizationCountryInformation { LocalizationCountry = string.Empty } : null);
        }

        /// <summary>The device's automatic firmware update setting; null when it cannot be reached.</summary>
        public Task<FirmwareUpdateSetupResult> GetFirmwareUpdateSetup()
        {
            return Task.FromResult(reachable ? new FirmwareUpdateSetupResult { FirmwareUpdateSetup = new FirmwareUpdateSetup(StandInFirmwareUpdateSetup) } : null);
        }

        /// <summary>Whether the device's firmware must be updated before its cloud services work; the stand-in's need not.</summary>
        public Task<bool> IsFirmwareUpdateRequired()
        {
            return Task.FromResult(false);
        }

        /// <summary>The replacement counts; the stand-in device keeps none, so the answer is null.</summary>
        public Task<ReplaceCountInformation> GetReplaceCountInformation()
        {
            return Task.FromResult<ReplaceCountInformation>(null);
        }

        /// <summary>The page counter; the stand-in scanner keeps none, and an unreachable device gives null.</summary>
        public Task<TotalPageInformation> GetTotalPageInformation()
        {
            return Task.FromResult(reachable ? new TotalPageInformation() : null);
        }
    }

    /// <summary>The device's log sending service (BOC): whether it has one and whether it sends logs.</summary>
    public class BocProvider
    {
        private readonly DeviceInfoCapability deviceInfo;

        public BocProvider(DeviceInfoCapability deviceInfo)
        {
            this.deviceInfo = deviceInfo;
        }

        /// <summary>Whether the service is available and sends logs; the stand-in device has no such service.</summary>
        public Task<(bool, bool)> GetCurrentBOCLogSettingAsync()
        {
            return Task.FromResult((false, false));
        }
    }
}
