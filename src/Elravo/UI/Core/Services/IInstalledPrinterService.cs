/*
 * Declares lookups on printers installed on the computer.
 */
using Elravo.Common.Descriptor.Device;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// パソコンに入っているプリンター
    /// </summary>
    public interface IInstalledPrinterService
    {
        /// <summary>
        /// The driver name is looked up from the device's DeviceInfoCapability.
        /// </summary>
        string GetDriverName(DeviceInfoCapability devInfo);
        (bool viaNetwork, string? viaUSBWSDNodename, string portname) GetIPAddressOrNodenameByFriendlyName(string friendlyName);
    }
}
