namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// お知らせを受け取るかを尋ねるダイアログ
    /// </summary>
    public interface IOfferingPrepareDialogService
    {
        /// <summary> ダイアログを出す(利用規約の画面から出すときは true) </summary>
        void ShowDialog(bool isEulaView);
    }
}
