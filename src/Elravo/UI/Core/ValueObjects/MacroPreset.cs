/*
 * Lists the macros a file name can hold: date and time parts and page counts.
 */
namespace Elravo.UI.Core.ValueObjects
{
    /// <summary>
    /// ファイル名に入れられるマクロ
    /// </summary>
    public enum MacroPreset
    {
        year,
        month,
        date,
        hour,
        minute,
        second,
        pagecount,
        totalpagecount,
    }
}
