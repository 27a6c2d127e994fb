/*
 * Declares the two outcomes of the password dialog: OK with the entered password, or cancel.
 */
namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// デバイスのパスワード確認ダイアログの結果を受ける
    /// </summary>
    public interface IDevicePasswordConfirmService
    {
        void OnOK(string password);
        void OnCancel();
    }
}
