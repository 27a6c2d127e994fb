// Stand-in for the maker's image conversion library (Elravo.Libraries.Common.Converter): the
// conversions the program asks for, done with System.Drawing; and the OCR engine's licence handler
// interface (ICSDKLicenseHandler), which the program implements.
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading.Tasks;
using Elravo.Common.Descriptor.Element;

namespace Elravo.Libraries.Common.Converter
{
    /// <summary>The file types the converter reads and writes.</summary>
    public class ImageConverterCapability
    {
        public class SupportedFileTypes
        {
            public List<FileType> Input { get; } = new List<FileType>();
            public List<FileType> Output { get; } = new List<FileType>();
        }

        public SupportedFileTypes supportedFileTypes { get; } = new SupportedFileTypes();

        /// <summary>What this converter handles: the image files System.Drawing reads and writes.</summary>
        public static ImageConverterCapability GetCapability()
        {
            var capability = new ImageConverterCapability();
            foreach (var type in new[] { FileType.JPEG, FileType.PNG, FileType.TIFF, FileType.BMP })
            {
                capability.supportedFileTypes.Input.Add(type);
                capability.supportedFileTypes.Output.Add(type);
            }
            return capability;
        }
    }

    public interface IImageConverter
    {
        /// <summary>Inverts black and white in a TIFF file, in place; false when it cannot be read or written.</summary>
        Task<bool> ConvertTiffToInvertBlackAndWhite(string filePath);
    }

    public class ImageConverter : IImageConverter
    {
        public Task<bool> ConvertTiffToInvertBlackAndWhite(string filePath)
        {
            return Task.Run(() =>
            {
                try
                {
                    Bitmap inverted;
                    using (var source = new Bitmap(new MemoryStream(File.ReadAllBytes(filePath))))
                    {
                        inverted = new Bitmap(source.Width, source.Height, PixelFormat.Format32bppArgb);
                        inverted.SetResolution(source.HorizontalResolution, source.VerticalResolution);
                        for (var y = 0; y < source.Height; y++)
                        {
                            for (var x = 0; x < source.Width; x++)
                            {
                                var color = source.GetPixel(x, y);
                                inverted.SetPixel(x, y, Color.FromArgb(color.A, 255 - color.R, 255 - color.G, 255 - color.B));
                            }
                        }
                    }
                    using (inverted)
                    {
                        inverted.Save(filePath, ImageFormat.Tiff);
                    }
                    return true;
                }
                catch (System.Exception)
                {
                    return false;
                }
            });
        }
    }
}

namespace Elravo.Libraries.Common.Converter
{
    /// <summary>What the OCR engine's licence is checked with: the licensee, the product, the key and the licence file.</summary>
    public interface ICSDKLicenseHandler
    {
        string GetCompanyNameString();
        string GetProductNameString();
        string GetKey();
        string GetLicenseFilePath();
    }
}
