namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// メタデータの値の暗号化 (Setup が登録する。呼ばれるメンバーはまだ無い)
    /// </summary>
    public interface IMetadataValueEncryptService
    {
    }
}
