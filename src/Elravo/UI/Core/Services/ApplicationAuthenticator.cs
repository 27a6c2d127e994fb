/*
 * Checks and records agreement to the licence and privacy policy versions. Every read goes through
 * GetInfo, which resolves the authentication service and blocks on its stored record. Authenticate
 * shows the agreement UI, takes the answer from an event raised during that call, and stores the
 * agreed versions only on agreement. IsAuthenticationProcessing is true for the whole of
 * Authenticate, including the await, and is reset even when an exception escapes.
 */
using System.Threading.Tasks;
using Elravo.Common.Descriptor.Application;
using Elravo.Common.DI;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// 起動時の使用許諾の確認: 現在の EULA・プライバシーポリシーの版に同意済みでなければ同意画面を出す
    /// </summary>
    public static class ApplicationAuthenticator
    {
        /// <summary>同意画面の処理中</summary>
        public static bool IsAuthenticationProcessing { get; private set; }

        /// <summary>
        /// 記録された同意が両方の版に届いていれば同意済み (記録が無ければ未同意)
        /// </summary>
        public static bool IsAuthenticated(int eulaVersion, int privacyPolicyVersion)
        {
            var info = GetInfo();
            // A stored version at or above the required one counts: stored 3 and 2 against
            // required 3 and 3 fails on the privacy policy.
            return info != null
                && info.EulaVersion >= eulaVersion
                && info.PrivacyPolicyVersion >= privacyPolicyVersion;
        }

        /// <summary>
        /// 同意画面を出し、同意されたらその版を記録する。同意されなければ false
        /// </summary>
        public static async Task<bool> Authenticate(int eulaVersion, int privacyPolicyVersion)
        {
            IsAuthenticationProcessing = true;
            try
            {
                var service = RDI.Resolve<IApplicationAuthenticationService>();
                ApplicationAuthenticatedEventArgs result = null;
                void OnAuthenticated(object sender, ApplicationAuthenticatedEventArgs e) => result = e;
                service.ApplicationAuthenticated += OnAuthenticated;
                try
                {
                    // Only an event raised during this call is seen, because the handler is
                    // removed right after; if none is raised, result stays null, which counts as
                    // refused.
                    service.ShowAuthenticationUI();
                }
                finally
                {
                    service.ApplicationAuthenticated -= OnAuthenticated;
                }

                if (result?.Authenticated != true)
                {
                    return false;
                }

                await service.MarkAsAuthenticated(ApplicationAuthenticationInfo.CreateBuilder()
                    .SetEulaVersion(eulaVersion)
                    .SetPrivacyPolicyVersion(privacyPolicyVersion)
                    .SetImprovementProgramAgreed(result.ImprovementProgramAgreed)
                    .Build()).ConfigureAwait(false);
                return true;
            }
            finally
            {
                IsAuthenticationProcessing = false;
            }
        }

        /// <summary>品質向上プログラムに同意済みか (記録が無ければ false)</summary>
        public static bool IsImprovementProgramAgreed()
        {
            return GetInfo()?.ImprovementProgramAgreed ?? false;
        }

        private static ApplicationAuthenticationInfo GetInfo()
        {
            // Result blocks the calling thread until the stored record is read.
            return RDI.Resolve<IApplicationAuthenticationService>().GetAuthenticationInfo().Result;
        }
    }
}
