namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// 表示するコピーの設定 (Setup が登録する。呼ばれるメンバーはまだ無い)
    /// </summary>
    public interface ICopySettingFilteringService
    {
    }
}
