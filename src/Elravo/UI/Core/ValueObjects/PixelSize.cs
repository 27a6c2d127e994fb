/*
 * Immutable image width and height in pixels.
 */
namespace Elravo.UI.Core.ValueObjects
{
    /// <summary>
    /// 画像のピクセルサイズ
    /// </summary>
    public struct PixelSize
    {
        public PixelSize(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; }

        public int Height { get; }

        /// <summary>幅か高さが 0 以下なら空</summary>
        public bool isEmpty()
        {
            // Either side at zero or below makes it empty, so (100, 0) and the default value are
            // both empty.
            return Width <= 0 || Height <= 0;
        }
    }
}
