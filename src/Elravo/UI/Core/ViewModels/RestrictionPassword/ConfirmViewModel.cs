/*
 * Checks an entered password against the registered one. OK compares the two, records a mismatch
 * in IsPasswordWrong for the view, and dismisses with true only on a match; Cancel dismisses with
 * false.
 */
using MvvmCross.Core.ViewModels;
using Elravo.UI.Core.Services;

namespace Elravo.UI.Core.ViewModels.RestrictionPassword
{
    /// <summary>
    /// 管理者パスワードの確認: 一致すれば閉じ、違えばその旨を表示して入力を待つ
    /// </summary>
    public class ConfirmViewModel : MvxViewModel
    {
        private readonly IRestrictionPasswordService service;
        private readonly string registeredPassword;
        private string password = string.Empty;
        private bool isPasswordWrong;

        public ConfirmViewModel(IRestrictionPasswordService service, string registeredPassword)
        {
            this.service = service;
            this.registeredPassword = registeredPassword;
        }

        /// <summary>入力されたパスワード</summary>
        public string Password
        {
            get => password;
            // Null is stored as an empty string, so the comparison in OkCommand never sees null.
            set => SetProperty(ref password, value ?? string.Empty);
        }

        /// <summary>入力されたパスワードが違った</summary>
        public bool IsPasswordWrong
        {
            get => isPasswordWrong;
            private set => SetProperty(ref isPasswordWrong, value);
        }

        public IMvxCommand OkCommand => new MvxCommand(() =>
        {
            // Recomputed on every OK, so a correct retry clears the earlier wrong flag.
            IsPasswordWrong = Password != registeredPassword;
            if (!IsPasswordWrong)
            {
                service.Dismiss(true);
            }
        });

        public IMvxCommand CancelCommand => new MvxCommand(() => service.Dismiss(false));
    }
}
