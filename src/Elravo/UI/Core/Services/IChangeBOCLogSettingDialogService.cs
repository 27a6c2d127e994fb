/*
 * Declares the dialog that changes the operation log setting. GetYesButtonPressed reports whether
 * the yes button was pressed.
 */
namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// 稼働ログ設定を変えるダイアログ
    /// </summary>
    public interface IChangeBOCLogSettingDialogService
    {
        void Show(string boclLogPrivacyPolicyURL, string bocLogSettingOnOffMessage, bool displayMessageAndPrivacyPolicy);
        void Dismiss();
        bool GetYesButtonPressed();
    }
}
