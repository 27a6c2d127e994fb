namespace Elravo.UI.Core.ValueObjects
{
    /// <summary>
    /// 画面に出すスキャン設定値
    /// </summary>
    public class UIScanDisplaySetting
    {
    }
}
