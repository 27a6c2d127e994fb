using System.Threading.Tasks;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// クラウドのアカウントへのサインインとサインアウト
    /// </summary>
    public interface IBolAuthService
    {
        /// <summary> サインインのページを出す(サインインしたら true) </summary>
        Task<bool> OpenBolLoginPageAsync(RequestFrom requestFrom, DeviceContext context = null, bool isActionRequired = false);

        /// <summary> アカウントのページからサインアウトする </summary>
        Task OpenBolLogoutPageAsync(RequestFrom requestFrom);
    }
}
