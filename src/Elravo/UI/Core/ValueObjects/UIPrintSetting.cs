namespace Elravo.UI.Core.ValueObjects
{
    /// <summary>
    /// 画面で扱う印刷設定
    /// </summary>
    public class UIPrintSetting
    {
    }
}
