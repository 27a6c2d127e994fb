/*
 * Two multi-destination actions, each with one alias: Mail and SharePoint.
 */
namespace Elravo.UI.Core.ValueObjects
{
    /// <summary>
    /// 複数の宛先に送るスキャン後のアクション
    /// </summary>
    public enum ScanActionMulti
    {
        SendEmailMulti,
        Mail = SendEmailMulti,
        SaveToSharePointMulti,
        SharePoint = SaveToSharePointMulti,
    }
}
