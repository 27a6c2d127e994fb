namespace Elravo.UI.Core.ValueObjects
{
    /// <summary>
    /// スキャンの保存の設定(XML で保存する)
    /// </summary>
    public class ScanSaveSetting
    {
    }

    /// <summary>
    /// 残りページ数の設定(XML で保存する)
    /// </summary>
    public class RemainingPageSetting
    {
    }
}
