namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// 進み具合のダイアログのボタンが押されたことを受け取る
    /// </summary>
    public interface IProgressDialogListener
    {
        void CancelSelected();

        void FinishSelected();

        /// <summary> 2 in 1 の次の面をスキャンする </summary>
        void NextScanTwoinoneSelected();

        /// <summary> 2 in 1 のスキャンを終える </summary>
        void FinishTwoinoneSelected();
    }

    /// <summary>
    /// 進み具合のダイアログ
    /// </summary>
    public interface IProgressDialogService
    {
        /// <summary> ダイアログを出す(空のボタンの名前のボタンは出さない) </summary>
        void Show(IProgressDialogListener listener, string title, string cancelButtonTitle, string message, string finishButtonTitle,
            bool isIndeterminate, string nextScanTwoinoneButtonTitle, string finishTwoinoneButtonTitle, string twoinoneMessage);

        void Dismiss();
    }
}
