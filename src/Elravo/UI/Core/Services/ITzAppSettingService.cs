namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// 常駐アプリの設定の読み書き (Setup が登録する。呼ばれるメンバーはまだ無い)
    /// </summary>
    public interface ITzAppSettingService
    {
    }
}
