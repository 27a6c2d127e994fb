namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// ライセンス管理システムへの接続 (Setup が登録する。呼ばれるメンバーはまだ無い)
    /// </summary>
    public interface ILicenseManagementSystemAccessService
    {
    }
}
