namespace Elravo.UI.Core.DisplayObjects
{
    /// <summary>
    /// インク・トナーの残量表示 (バスケットインダイアログの 1 行)
    /// </summary>
    public class InkTonerSupplyStatusDisplayObject
    {
    }
}
