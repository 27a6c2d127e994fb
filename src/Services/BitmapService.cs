/*
 * Decodes images into frozen WPF bitmaps, reads image pixel sizes and judges orientation. Each
 * CreateBitmapImage overload decodes on a fresh STA thread that the caller joins, and returns the
 * frozen result, or null on failure. Size readers return 0×0 on any failure, and a missing file
 * counts as portrait.
 */
using System.IO;
using System.Windows.Media.Imaging;
using Elravo.UI.Core.Services;
using Elravo.Common.DI;
using Elravo.UI.Core.ValueObjects;

namespace Elravo.UI.Wpf.Services
{
    public class BitmapService : IBitmapService
    {
        public object CreateBitmapImage(string filePath, int decodePixelWidth)
        {
            BitmapImage bitmapImage = null;
            // The caller blocks on Join until decoding finishes.
            var thread = new System.Threading.Thread((System.Threading.ThreadStart)(() =>
            {
                bitmapImage = CreateBitmapImage(filePath, decodePixelWidth, BitmapCacheOption.OnLoad);
                // Queues the shutdown at idle priority and then pumps the thread's dispatcher, so
                // pending work runs before the thread ends and Join returns.
                System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvokeShutdown(System.Windows.Threading.DispatcherPriority.SystemIdle);
                System.Windows.Threading.Dispatcher.Run();
            }));
            thread.SetApartmentState(System.Threading.ApartmentState.STA);
            thread.Start();
            thread.Join();

            return bitmapImage;
        }

        public object CreateBitmapImage(byte[] bytes, int decodePixelWidth)
        {
            BitmapImage bitmapImage = null;
            var thread = new System.Threading.Thread((System.Threading.ThreadStart)(() =>
            {
                try
                {
                    // Disposing the stream here works because OnLoad reads every pixel during
                    // EndInit.
                    using (var streamBmp = new MemoryStream(bytes))
                    {
                        bitmapImage = CreateBitmapImageFromStream(streamBmp, decodePixelWidth, BitmapCacheOption.OnLoad);
                    }
                }
                catch
                {
                    bitmapImage = null;
                }
                System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvokeShutdown(System.Windows.Threading.DispatcherPriority.SystemIdle);
                System.Windows.Threading.Dispatcher.Run();
            }));
            thread.SetApartmentState(System.Threading.ApartmentState.STA);
            thread.Start();
            thread.Join();

            return bitmapImage;
        }

        public Orientation GetOrientationFromFile(string filePath)
        {
            if (!File.Exists(filePath))
            {
                return Orientation.Portrait;
            }

            using (var bitmap = new System.Drawing.Bitmap(filePath))
            {
                // A square image counts as portrait; 800 wide by 600 high is landscape.
                return bitmap.Height >= bitmap.Width
                    ? Orientation.Portrait
                    : Orientation.LandScape;
            }
        }

        public PixelSize GetImageSize(string filePath)
        {
            try
            {
                // Image data validation is turned off, so only what is needed for the dimensions
                // is checked.
                using (var stream = File.OpenRead(filePath))
                using (var img = System.Drawing.Image.FromStream(stream, false, false))
                {
                    return new PixelSize(img.Width, img.Height);
                }
            }
            catch
            {
                return new PixelSize(0, 0);
            }
        }

        /// <summary>
        /// Returns null on any error, such as a missing or unreadable file.
        /// </summary>
        private BitmapImage CreateBitmapImage(string filePath, int decodePixelWidth, BitmapCacheOption cacheOption)
        {
            try
            {
                using (var stream = File.OpenRead(filePath))
                {
                    return CreateBitmapImageFromStream(stream, decodePixelWidth, cacheOption);
                }
            }
            catch
            {
                return null;
            }
        }

        private BitmapImage CreateBitmapImageFromStream(Stream stream, int decodePixelWidth, BitmapCacheOption cacheOption)
        {
            // DelayCreation gives the pixel width without a full decode. The stream is rewound
            // afterwards so BitmapImage reads it from the start.
            var frame = BitmapFrame.Create(stream, BitmapCreateOptions.DelayCreation, BitmapCacheOption.None);
            var imageWidth = frame.PixelWidth;

            stream.Seek(0, SeekOrigin.Begin);

            var bitmapImage = new BitmapImage();
            bitmapImage.BeginInit();
            bitmapImage.CacheOption = cacheOption;
            // Only shrinks: a 4000-pixel-wide image with decodePixelWidth 1000 decodes 1000 wide
            // with height scaled to keep the aspect, while a 600-wide image stays 600.
            if (imageWidth > decodePixelWidth)
            {
                bitmapImage.DecodePixelWidth = decodePixelWidth;
            }

            bitmapImage.StreamSource = stream;
            bitmapImage.EndInit();
            // Freezing lets the caller's thread use a bitmap created on the worker thread.
            bitmapImage.Freeze();

            return bitmapImage;
        }

        public bool InvertBlackAndWhite(string filePath)
        {
            // Result blocks until the conversion task completes.
            var rvalue = RDI.Resolve<IImageConverterService>().GetImageConverter()
                .ConvertTiffToInvertBlackAndWhite(filePath).Result;

            return rvalue;
        }

        public PixelSize GetImageSize(byte[] imageData)
        {
            try
            {
                using (var stream = new MemoryStream(imageData))
                using (var img = System.Drawing.Image.FromStream(stream, false, false))
                {
                    return new PixelSize(img.Width, img.Height);
                }
            }
            catch
            {
                return new PixelSize(0, 0);
            }
        }
    }
}
