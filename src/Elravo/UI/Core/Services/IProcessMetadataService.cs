namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// メタデータの処理 (Setup が登録する。呼ばれるメンバーはまだ無い)
    /// </summary>
    public interface IProcessMetadataService
    {
    }
}
