using Elravo.UI.Core.Services;

namespace Elravo.UI.Wpf.Services
{
    /// <summary>
    /// ライセンス管理システムへの接続
    /// </summary>
    public class LicenseManagementSystemAccessService : ILicenseManagementSystemAccessService
    {
    }
}
