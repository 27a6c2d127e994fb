// Stand-in for the maker's device firmware libraries (Elravo.Libraries.Common.Umbrella, WinDesktop.Umbrella:
// checking and loading new firmware; Windows.Device: the automatic update setting). Only the stand-in
// device answers: its firmware is up to date, and it keeps the automatic update setting it is given
// (in memory, for as long as the program runs); any other device cannot be reached. With them, the
// error information of a failed job (Elravo.Common.Error.ElravoErrorInfo): its error code.
using System.Threading.Tasks;
using Elravo.Common.Descriptor.Device;
using Elravo.Common.Error;
using Elravo.Functions.Device;

namespace Elravo.Libraries.Common.Umbrella
{
    public interface IFirmwareUpdateSetup
    {
        /// <summary>Sets how the device updates its firmware.</summary>
        Task<ElravoCoreErrorCode> UpdateAsync(DeviceInfoCapability deviceInfo, string password, FirmwareUpdateSetup setup);
    }

    public interface ILoadFirmware
    {
        /// <summary>Whether the device has newer firmware to load.</summary>
        Task<ElravoCoreErrorCode> DoCheckFirmwareUpdate(DeviceInfoCapability deviceInfo);

        /// <summary>Loads the newer firmware into the device.</summary>
        Task<ElravoCoreErrorCode> LoadFirmware(DeviceInfoCapability deviceInfo, string password);
    }
}

namespace Elravo.Libraries.WinDesktop.Umbrella
{
    using Elravo.Libraries.Common.Umbrella;

    public class LoadFirmwareWrapper : ILoadFirmware
    {
        public Task<ElravoCoreErrorCode> DoCheckFirmwareUpdate(DeviceInfoCapability deviceInfo)
        {
            return Task.FromResult(DeviceSearcher.IsStandIn(deviceInfo) ? ElravoCoreErrorCode.ERROR_DEV_NO_NEED_UPDATE : ElravoCoreErrorCode.DeviceErrorDeviceAccessFailed);
        }

        public Task<ElravoCoreErrorCode> LoadFirmware(DeviceInfoCapability deviceInfo, string password)
        {
            return Task.FromResult(DeviceSearcher.IsStandIn(deviceInfo) ? ElravoCoreErrorCode.ERROR_DEV_NO_NEED_UPDATE : ElravoCoreErrorCode.DeviceErrorDeviceAccessFailed);
        }
    }
}

namespace Elravo.Libraries.Windows.Device
{
    using Elravo.Libraries.Common.Umbrella;

    public class FirmwareUpdateSetupWrapper : IFirmwareUpdateSetup
    {
        public Task<ElravoCoreErrorCode> UpdateAsync(DeviceInfoCapability deviceInfo, string password, FirmwareUpdateSetup setup)
        {
            if (!DeviceSearcher.IsStandIn(deviceInfo))
            {
                return Task.FromResult(ElravoCoreErrorCode.ERROR_DEVICE_NOT_FOUND);
            }
            DeviceStatusProvider2.StandInFirmwareUpdateSetup = new FirmwareUpdateSetup(setup);
            return Task.FromResult(ElravoCoreErrorCode.ERROR_DEV_SETUP_SUCCEED);
        }
    }
}

namespace Elravo.Common.Error
{
    /// <summary>An error code as the log records it.</summary>
    public class ElravoErrorInfo
    {
        public ElravoErrorInfo(ElravoCoreErrorCode errorCode)
        {
            ErrorCode = errorCode;
        }

        public ElravoCoreErrorCode ErrorCode { get; }

        public ElravoCoreErrorCode ElravoCoreErrorCode => ErrorCode;

        public override string ToString() => ErrorCode.ToString();
    }
}
