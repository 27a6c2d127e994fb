// Stand-in for the maker's device setting of automatic firmware updates (Elravo.Functions.Device).
namespace Elravo.Functions.Device
{
    /// <summary>How the device updates its firmware.</summary>
    public enum Method
    {
        OFF,
        CHECKONLY,
        AUTOUPDATE,
    }

    /// <summary>The device's automatic firmware update setting.</summary>
    public class FirmwareUpdateSetup
    {
        public FirmwareUpdateSetup()
        {
        }

        /// <summary>A copy of another setting.</summary>
        public FirmwareUpdateSetup(FirmwareUpdateSetup other)
        {
            Method = other?.Method ?? Method.OFF;
        }

        public Method Method { get; set; }
    }
}
