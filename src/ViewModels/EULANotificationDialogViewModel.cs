/*
 * Supplies the text and the close command for a dialog that asks the user to consent to the
 * license. The title, message and button label are read from resources on each get. The single
 * command sets Result to true before asking the EULANotificationService given to the constructor
 * to dismiss the dialog. This means Result is already true when dismissal happens, and it stays
 * false unless the command ran or code in the assembly set it.
 */
using System;
using Elravo.UI.Wpf.Services;
using System.Windows.Input;

namespace Elravo.UI.Wpf.ViewModels
{
    /// <summary>
    /// EULAに関する通知ダイアログのUIに対するView Model
    /// </summary>
    class EULANotificationDialogViewModel
    {
        #region -- Service --

        /// <summary>
        /// This is the owning service, and it must be non-null before the command runs, since
        /// CloseWindow calls Dismiss on it without a check.
        /// </summary>
        private EULANotificationService service;

        #endregion

        #region -- Field --

        /// <summary>
        /// CloseWindowコマンド
        /// </summary>
        private ICommand closeWindowCommand;

        #endregion

        #region -- Property --

        /// <summary>
        /// CloseWindowコマンド
        /// </summary>
        public ICommand CloseWindowCommand => closeWindowCommand ?? 
            (closeWindowCommand = new Command(() => { this.Result = true; this.CloseWindow(); }));

        /// <summary>
        /// ダイアログボタンの処理結果
        /// </summary>
        public Boolean Result { get; internal set; }

        /// <summary>
        /// ダイアログタイトル
        /// </summary>
        public string Title
        {
            get {
                // The title reuses the generic scan error title resource rather than a dedicated
                // one.
                return Properties.Resources.SCN_SCAN_GENERIC_ERROR_TITLE;
            }
        }

        /// <summary>
        /// メッセージボディ
        /// </summary>
        public string Message
        {
            get {
                return Properties.Resources.SCN_ASK_FOR_EULA_CONSENT_MESASGE;
            }
        }

        /// <summary>
        /// ボタンの表示文言
        /// </summary>
        public string ButtonText
        {
            get
            {
                return Properties.Resources.APP_LAUNCH_IPS_FUNCTION;
            }
        }

        #endregion

        #region -- Constructor --

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="service">親サービス</param>
        public EULANotificationDialogViewModel(EULANotificationService service)
        {
            this.service = service;
        }

        #endregion

        #region -- Private, Protected, Internal method --

        /// <summary>
        /// ダイアログを閉じます
        /// </summary>
        private void CloseWindow()
        {
            // Dismissal is delegated to the service, because this view model holds no reference to
            // the window.
            service.Dismiss();
        }

        #endregion

        #region -- Embed class --

        /// <summary>
        /// Like the other dialog's command, this is always executable and ignores CanExecuteChanged
        /// subscriptions. A null action is skipped when executed.
        /// </summary>
        private class Command : ICommand
        {
            private Action _action;

            public event EventHandler CanExecuteChanged
            {
                add { }
                remove { }
            }

            public bool CanExecute(object parameter)
            {
                return true;
            }

            public void Execute(object parameter)
            {
                _action?.Invoke();
            }

            public Command(Action action)
            {
                _action = action;
            }
        }

        #endregion
    }
}
