/*
 * Declares the pixel size that print previews should be rendered at.
 */
using System;
using Elravo.UI.Core.ValueObjects;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// 画像処理の情報
    /// </summary>
    public interface IImageProcessingInformationService
    {
        PixelSize GetDesirablePrintPreviewSize();
    }
}
