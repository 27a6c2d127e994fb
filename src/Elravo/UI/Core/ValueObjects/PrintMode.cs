/*
 * Two print kinds; SINGLE_PHOTO, being 0, is the default value.
 */
namespace Elravo.UI.Core.ValueObjects
{
    /// <summary>
    /// 印刷の種類
    /// </summary>
    public enum PrintMode
    {
        SINGLE_PHOTO,
        DOCUMENT,
    }
}
