/*
 * Declares how the image converter library instance is obtained.
 */
using Elravo.Libraries.Common.Converter;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// 画像変換ライブラリ
    /// </summary>
    public interface IImageConverterService
    {
        IImageConverter GetImageConverter();
    }
}
