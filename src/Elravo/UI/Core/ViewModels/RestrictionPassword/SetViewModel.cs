/*
 * Collects a new password twice and dismisses with true only when the two entries agree and are
 * not empty, or with false on Cancel. CanSet is virtual, so subclasses can add checks that OK then
 * also enforces.
 */
using MvvmCross.Core.ViewModels;
using Elravo.UI.Core.Services;

namespace Elravo.UI.Core.ViewModels.RestrictionPassword
{
    /// <summary>
    /// 管理者パスワードの登録: 空でなく、確認欄と一致したら登録する
    /// </summary>
    public class SetViewModel : MvxViewModel
    {
        protected readonly IRestrictionPasswordService service;
        private string newPassword = string.Empty;
        private string confirmPassword = string.Empty;

        public SetViewModel(IRestrictionPasswordService service)
        {
            this.service = service;
        }

        /// <summary>新しいパスワード</summary>
        public string NewPassword
        {
            get => newPassword;
            // Null becomes empty, so CanSet can read Length without a null check: "abc" twice
            // passes, while "" twice or "abc" with "abd" fails.
            set => SetProperty(ref newPassword, value ?? string.Empty);
        }

        /// <summary>新しいパスワード (確認)</summary>
        public string ConfirmPassword
        {
            get => confirmPassword;
            set => SetProperty(ref confirmPassword, value ?? string.Empty);
        }

        /// <summary>入力が揃っている</summary>
        public virtual bool CanSet => NewPassword.Length > 0 && NewPassword == ConfirmPassword;

        /// <summary>
        /// OK with CanSet false does nothing and leaves the dialog open.
        /// </summary>
        public IMvxCommand OkCommand => new MvxCommand(() =>
        {
            if (CanSet)
            {
                service.Dismiss(true);
            }
        });

        public IMvxCommand CancelCommand => new MvxCommand(() => service.Dismiss(false));
    }
}
