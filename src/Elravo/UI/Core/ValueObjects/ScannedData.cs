namespace Elravo.UI.Core.ValueObjects
{
    /// <summary>
    /// スキャンして得たもの(スキャン後の動作のダイアログに渡す)
    /// </summary>
    public class ScannedData
    {
    }
}
