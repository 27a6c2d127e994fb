/*
 * Describes an image list entry whose bitmap is loaded at a requested decode width and dropped
 * again, while its size can still be asked for.
 */
using Elravo.UI.Core.ValueObjects;

namespace Elravo.UI.Core.DisplayObjects
{
    /// <summary>
    /// 表示されている間だけ画像を読み込む一覧の要素
    /// </summary>
    public interface IVirtualizableImageItem
    {
        /// <summary>読み込んだ画像 (未読み込みなら null)</summary>
        object Image { get; }

        void LoadImage(int decodePixelWidth);

        void UnloadImage();

        PixelSize GetImageSize();
    }
}
