/*
 * Extends password registration to change an existing password: the current password entered must
 * equal the registered one, and the new and confirmation fields must also match.
 */
using Elravo.UI.Core.Services;

namespace Elravo.UI.Core.ViewModels.RestrictionPassword
{
    /// <summary>
    /// 管理者パスワードの変更: 現在のパスワードが正しいときだけ新しいパスワードを登録する
    /// </summary>
    public class ChangeViewModel : SetViewModel
    {
        private readonly string registeredPassword;
        private string currentPassword = string.Empty;

        public ChangeViewModel(IRestrictionPasswordService service, string registeredPassword) : base(service)
        {
            this.registeredPassword = registeredPassword;
        }

        /// <summary>現在のパスワード</summary>
        public string CurrentPassword
        {
            get => currentPassword;
            set => SetProperty(ref currentPassword, value ?? string.Empty);
        }

        /// <summary>
        /// Ordinal, case-sensitive comparison; if registeredPassword is null it never matches,
        /// since CurrentPassword is coerced to an empty string.
        /// </summary>
        public override bool CanSet => CurrentPassword == registeredPassword && base.CanSet;
    }
}
