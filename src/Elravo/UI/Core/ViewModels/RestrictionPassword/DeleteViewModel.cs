/*
 * Uses the confirmation flow unchanged for deletion: OK dismisses with true only when the entered
 * password equals the registered one.
 */
using Elravo.UI.Core.Services;

namespace Elravo.UI.Core.ViewModels.RestrictionPassword
{
    /// <summary>
    /// 管理者パスワードの削除: 現在のパスワードが一致したら削除する
    /// </summary>
    public class DeleteViewModel : ConfirmViewModel
    {
        public DeleteViewModel(IRestrictionPasswordService service, string registeredPassword) : base(service, registeredPassword)
        {
        }
    }
}
