using System.Threading.Tasks;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// クラウドのサービスを見せるかの判断
    /// </summary>
    public interface IServiceVisibilityChecker
    {
        /// <summary> 画面に Web ページを出す部品(WebView2)が入っているか </summary>
        bool IsWebView2RutimeInstalled();

        /// <summary> B+ のサービスがある国か </summary>
        bool CheckBPlusCountry(bool isUpdateNeeded = false);

        /// <summary> クラウドのアカウントのトークン(サインインしていなければ空) </summary>
        Task<string> GetBolAccountToken();

        /// <summary> デバイスがクラウドのアカウントに結び付いているか </summary>
        Task<bool> CheckBocBolLink(DeviceContext context);

        /// <summary> 会員サービスに加入しているかを確かめ、UserAuthenticationService に記す </summary>
        Task CheckBplusEnrolledAsync(DeviceContext context);

        /// <summary> サービスを見せるか、利用者が使っているサービスと会員サービスへの加入を確かめ直す </summary>
        Task CheckUserAuthenticationServiceAsync(DeviceContext context);

        /// <summary> 利用者がデバイスで使っているサービスの名前(結び付いていなければ空) </summary>
        Task<System.Collections.Generic.List<string>> GetUserServicesAsync(DeviceContext context);

        /// <summary> アカウントのトークンを確かめる </summary>
        Task<string> CheckTokenValidAsync(DeviceContext context = null);
    }
}
