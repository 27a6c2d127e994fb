namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// 既定の設定 (Setup が登録する。呼ばれるメンバーはまだ無い)
    /// </summary>
    public interface IDefaultSettingService
    {
    }
}
