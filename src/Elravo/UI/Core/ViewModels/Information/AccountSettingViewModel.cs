/*
 * Shows whether the user is signed in to the account and offers sign-in and sign-out. Each action
 * opens the login or logout page through the auth service, then re-reads the token. The signed-in
 * flag is derived only from whether a token exists, so it always reflects the token state after
 * each page flow.
 */
using System.Threading.Tasks;
using Elravo.UI.Core.Services;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;

namespace Elravo.UI.Core.ViewModels.Information
{
    /// <summary>
    /// 設定画面のアカウントの項目: サインインしているかと、サインイン、サインアウト
    /// </summary>
    public class AccountSettingViewModel : MvxViewModel
    {
        private bool isSignedIn;

        public AccountSettingViewModel()
        {
            // Refresh is started on the thread pool without awaiting, so IsSignedIn is false until
            // the token check finishes and may then flip, raising a change notification.
            Task.Run(Refresh);
        }

        /// <summary> アカウントにサインインしている (アカウントのトークンがある) </summary>
        public bool IsSignedIn
        {
            get => isSignedIn;
            private set => SetProperty(ref isSignedIn, value);
        }

        public IMvxCommand SignInCommand => new MvxCommand(async () =>
        {
            await Mvx.Resolve<IBolAuthService>().OpenBolLoginPageAsync(RequestFrom.AccountSetting);
            // Runs after the page call completes, so the flag reflects the result of the sign-in
            // flow.
            await Refresh();
        });

        public IMvxCommand SignOutCommand => new MvxCommand(async () =>
        {
            await Mvx.Resolve<IBolAuthService>().OpenBolLogoutPageAsync(RequestFrom.AccountSetting);
            await Refresh();
        });

        private async Task Refresh()
        {
            // A null or empty token counts as signed out, and any other string counts as signed
            // in.
            IsSignedIn = !string.IsNullOrEmpty(await Mvx.Resolve<IServiceVisibilityChecker>().GetBolAccountToken());
        }
    }
}
