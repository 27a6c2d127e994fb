/*
 * Represents one scanned page file whose bitmap is held only while loaded. LoadImage decodes the
 * file through the bitmap service at the given width, UnloadImage drops it, and each change raises
 * PropertyChanged for Image so a bound view refreshes. GetImageSize asks the bitmap service about
 * the file itself, so it works while the image is unloaded.
 */
using System.ComponentModel;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ValueObjects;

namespace Elravo.UI.Core.DisplayObjects
{
    /// <summary>
    /// スキャンしたページひとつの表示情報 (画像は見えるときだけ読む)
    /// </summary>
    public class ScannedPageDisplayObject : IVirtualizableImageItem, INotifyPropertyChanged
    {
        private readonly IBitmapService bitmapService;
        private object image;

        public ScannedPageDisplayObject(string filePath, IBitmapService bitmapService)
        {
            FilePath = filePath;
            this.bitmapService = bitmapService;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary> ページのファイル </summary>
        public string FilePath { get; }

        public object Image
        {
            get => image;
            private set
            {
                image = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Image)));
            }
        }

        public void LoadImage(int decodePixelWidth)
        {
            Image = bitmapService.CreateBitmapImage(FilePath, decodePixelWidth);
        }

        public void UnloadImage()
        {
            Image = null;
        }

        public PixelSize GetImageSize()
        {
            return bitmapService.GetImageSize(FilePath);
        }
    }
}
