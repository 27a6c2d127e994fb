namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// 表示する印刷の設定 (Setup が登録する。呼ばれるメンバーはまだ無い)
    /// </summary>
    public interface IPrintSettingFilteringService
    {
    }
}
