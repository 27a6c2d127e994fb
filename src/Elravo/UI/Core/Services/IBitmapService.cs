/*
 * Declares loading an image from a path or from raw bytes into an untyped object, with each load
 * taking a decode width. It also declares reading the orientation and pixel size of an image and
 * inverting black and white in a file.
 */
using Elravo.UI.Core.ValueObjects;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// 画像の読み込みと大きさ、向き
    /// </summary>
    public interface IBitmapService
    {
        object CreateBitmapImage(string filePath, int decodePixelWidth);
        object CreateBitmapImage(byte[] bytes, int decodePixelWidth);
        Orientation GetOrientationFromFile(string filePath);
        PixelSize GetImageSize(string filePath);
        PixelSize GetImageSize(byte[] imageData);
        bool InvertBlackAndWhite(string filePath);
    }
}
