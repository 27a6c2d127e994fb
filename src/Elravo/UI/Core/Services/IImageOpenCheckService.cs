/*
 * Declares the check of whether a file can be opened as an image.
 */
using System.IO;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// 画像として開けるかの確認
    /// </summary>
    public interface IImageOpenCheckService
    {
        bool CanOpen(string filePath);
    }
}
