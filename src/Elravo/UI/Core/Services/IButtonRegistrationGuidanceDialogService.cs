/*
 * Declares showing the button registration guidance dialog for a device context, and closing it.
 */
namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// ボタン登録の案内ダイアログ
    /// </summary>
    public interface IButtonRegistrationGuidanceDialogService
    {
        void Show(DeviceContext context);
        void Dismiss();
    }
}
