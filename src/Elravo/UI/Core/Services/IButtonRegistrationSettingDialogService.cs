/*
 * Declares showing the button registration setting dialog for a device context, and closing it.
 */
namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// ボタン登録設定ダイアログ
    /// </summary>
    public interface IButtonRegistrationSettingDialogService
    {
        void Show(DeviceContext context);
        void Dismiss();
    }
}
