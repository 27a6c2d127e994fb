/*
 * Gives the width and height of the print preview image, each chosen by the layout type.
 */
using Elravo.Common.Descriptor.Element;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// 印刷プレビューの画像の大きさ
    /// </summary>
    public interface IPrintPreviewParameterService
    {
        int GetPreviewWidth(LayoutType layoutType);

        int GetPreviewHeight(LayoutType layoutType);
    }
}
