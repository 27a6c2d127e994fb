namespace Elravo.UI.Core.ValueObjects
{
    /// <summary>
    /// 画面に出すスキャン設定の選択肢 (デバイスのスキャン能力から作る)
    /// </summary>
    public class UIScanDisplayCapability
    {
    }
}
