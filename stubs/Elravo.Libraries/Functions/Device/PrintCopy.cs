// Stand-in for the maker's print and copy functions of a device (Elravo.Functions.BaseFunc
// PrintProvider and CopyProvider, as ScanProvider tells what a device can scan) and for what the
// device kit's print and copy (Elravo.ADK) do on the device. Only the stand-in device prints and
// copies: it tells what it can print and copy, and writes each printed or copied page as an image
// in its output folder, which ELRAVO_STANDIN_DEVICE_OUTPUT names ("Elravo stand-in device output"
// in the temporary folder when unset). A photo is printed as its image; a document, which the
// stand-in cannot render, as a page that names it.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Elravo.Common.Descriptor.Device;
using Elravo.Common.Descriptor.Element;
using Elravo.Functions.Device;

namespace Elravo.Functions.BaseFunc
{
    /// <summary>The values of each print setting a device can take.</summary>
    public class DevicePrintCapability
    {
        public IList<PrintMediaType> MediaTypes { get; } = new List<PrintMediaType> { PrintMediaType.NORMAL };
        public IList<MediaSize> MediaSizes { get; } = new List<MediaSize> { MediaSize.A4, MediaSize.Letter };
        public IList<bool> Borderless { get; } = new List<bool> { false };
        public IList<PrintColor> PrintColors { get; } = new List<PrintColor> { PrintColor.Color, PrintColor.Monochrome };
        public IList<LayoutType> Layouts { get; } = new List<LayoutType> { LayoutType.NoLayout };
        public IList<Duplex> Duplexes { get; } = new List<Duplex> { Duplex.Off };
    }

    /// <summary>The values of each copy setting a device can take.</summary>
    public class DeviceCopyCapability
    {
        public IList<CopyColorMode> ColorModes { get; } = new List<CopyColorMode> { CopyColorMode.COLOR, CopyColorMode.MONOCHROME };
        public IList<CopyPaperSize> PaperSizes { get; } = new List<CopyPaperSize> { CopyPaperSize.A4, CopyPaperSize.LETTER };
    }

    /// <summary>What a device can print; fails for a device that cannot be reached.</summary>
    public class PrintProvider : IDisposable
    {
        private readonly DeviceInfoCapability deviceInfo;

        public PrintProvider(DeviceInfoCapability deviceInfo)
        {
            this.deviceInfo = deviceInfo;
        }

        public Task<DevicePrintCapability> GetPrintCapability()
        {
            return DeviceSearcher.IsStandIn(deviceInfo) ? Task.FromResult(new DevicePrintCapability())
                : Task.FromException<DevicePrintCapability>(new IOException($"{deviceInfo?.ModelName} cannot be reached"));
        }

        public void Dispose()
        {
        }
    }

    /// <summary>What a device can copy; fails for a device that cannot be reached.</summary>
    public class CopyProvider : IDisposable
    {
        private readonly DeviceInfoCapability deviceInfo;

        public CopyProvider(DeviceInfoCapability deviceInfo)
        {
            this.deviceInfo = deviceInfo;
        }

        public Task<DeviceCopyCapability> GetCopyCapability()
        {
            return DeviceSearcher.IsStandIn(deviceInfo) ? Task.FromResult(new DeviceCopyCapability())
                : Task.FromException<DeviceCopyCapability>(new IOException($"{deviceInfo?.ModelName} cannot be reached"));
        }

        public void Dispose()
        {
        }
    }
}

namespace Elravo.Functions.Device
{
    /// <summary>The stand-in device's paper output: each page an image in its output folder.</summary>
    internal static class StandInDeviceOutput
    {
        private const int Dpi = 50;

        public static string Folder
        {
            get
            {
                var folder = Environment.GetEnvironmentVariable("ELRAVO_STANDIN_DEVICE_OUTPUT");
                return string.IsNullOrEmpty(folder) ? Path.Combine(Path.GetTempPath(), "Elravo stand-in device output") : folder;
            }
        }

        /// <summary>Puts out one page of the paper size: the image fitted on it, or the text written on it; grey when in monochrome.</summary>
        public static string PutOut(Image image, string text, bool isA4, bool isMonochrome)
        {
            Directory.CreateDirectory(Folder);
            var (width, height) = isA4 ? ((int)(8.27 * Dpi), (int)(11.69 * Dpi)) : ((int)(8.5 * Dpi), 11 * Dpi);
            var path = Path.Combine(Folder, $"page_{DateTime.Now:yyyyMMddHHmmssfff}_{Guid.NewGuid():N}.png");
            using (var page = new Bitmap(width, height))
            {
                using (var graphics = Graphics.FromImage(page))
                {
                    graphics.Clear(Color.White);
                    if (image != null)
                    {
                        var scale = Math.Min((float)width / image.Width, (float)height / image.Height);
                        graphics.DrawImage(image, 0, 0, image.Width * scale, image.Height * scale);
                    }
                    else
                    {
                        using (var font = new Font(FontFamily.GenericSansSerif, 10))
                        {
                            graphics.DrawString(text, font, isMonochrome ? Brushes.Black : Brushes.DarkBlue, new RectangleF(Dpi / 2, Dpi / 2, width - Dpi, height - Dpi));
                        }
                    }
                }
                if (isMonochrome)
                {
                    // The same grey as a grey scan.
                    WF.Job.Input.ScanJobExecutor.ToColorType(page, ScanColorType.GrayScaleSettings);
                }
                page.Save(path, ImageFormat.Png);
            }
            return path;
        }
    }
}
