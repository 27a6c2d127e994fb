namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// メタデータを読む範囲を選ぶダイアログ (Setup が登録する。呼ばれるメンバーはまだ無い)
    /// </summary>
    public interface IMetadataAreaSpecifyingDialogService
    {
    }
}
