namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// スキャンしたファイルの名前 (Setup が登録する。呼ばれるメンバーはまだ無い)
    /// </summary>
    public interface IScanFileNameService
    {
    }
}
