// Stand-in for the maker's scan function of a device (Elravo.Functions.BaseFunc.ScanProvider) and
// the device icon fetcher the search uses (Elravo.Libraries.Common.Device, Libraries.Shared). Only
// the stand-in device scans: it tells what it can scan (colour, grey and mono; 100 to 600 dpi; one
// or both sides; A4 and Letter; scanning from its scan key to a PC, an image or mail).
using System;
using System.IO;
using System.Threading.Tasks;
using Elravo.Common.Descriptor.BaseFunc;
using Elravo.Common.Descriptor.Device;
using Elravo.Common.Descriptor.Element;
using Elravo.Functions.Device;

namespace Elravo.Functions.BaseFunc
{
    public class ScanProvider : IDisposable
    {
        private readonly DeviceInfoCapability deviceInfo;

        public ScanProvider(DeviceInfoCapability deviceInfo)
        {
            this.deviceInfo = deviceInfo;
        }

        /// <summary>What the device can scan; fails for a device that cannot be reached.</summary>
        public Task<ScanCapability> GetScanCapability()
        {
            if (!DeviceSearcher.IsStandIn(deviceInfo))
            {
                return Task.FromException<ScanCapability>(new IOException($"{deviceInfo?.ModelName} cannot be reached"));
            }
            var builder = ScanCapability.CreateBuilder()
                .AddScanColorTypes(ScanColorType.Color).AddScanColorTypes(ScanColorType.Gray).AddScanColorTypes(ScanColorType.Mono)
                .AddDuplexes(Duplex.Off).AddDuplexes(Duplex.LongEdge)
                .AddDocumentSizes(DocumentSize.A4).AddDocumentSizes(DocumentSize.Letter)
                .SetCanAutoSizeDetection(false)
                .AddSupportPushScans(ScanSupportPushScan.ToPc).AddSupportPushScans(ScanSupportPushScan.ToImage).AddSupportPushScans(ScanSupportPushScan.ToEmail)
                .SetColorToneDefaultCount(1);
            foreach (var dpi in new[] { 100, 200, 300, 600 })
            {
                builder.AddResolutions(Resolution.CreateBuilder().SetXdpi(dpi).SetYdpi(dpi).Build());
            }
            return Task.FromResult(builder.Build());
        }

        public void Dispose()
        {
        }
    }
}

namespace Elravo.Libraries.Common.Device
{
    /// <summary>Fetches a found device's icon; the stand-in device has none.</summary>
    public interface IDeviceIcon
    {
    }
}

namespace Elravo.Libraries.Shared
{
    public class DeviceIcon : Common.Device.IDeviceIcon
    {
    }
}
