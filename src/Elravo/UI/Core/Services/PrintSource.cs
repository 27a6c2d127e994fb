/*
 * Kinds of print source. Aliases share a value, so Device equals PrintPhoto and Drive equals
 * PrintDocument.
 */
namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// 印刷するものの種類。同じ種類の別の書き方は同じ値にする
    /// </summary>
    public enum PrintSource
    {
        PrintPhoto, PHOTO = PrintPhoto, Device = PrintPhoto,
        PrintDocument, DOCUMENT = PrintDocument, Drive = PrintDocument,
        WIFI_DOC,
    }
}
