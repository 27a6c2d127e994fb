namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// インデックスファイル (Setup が登録する。呼ばれるメンバーはまだ無い)
    /// </summary>
    public interface IIndexFileService
    {
    }
}
