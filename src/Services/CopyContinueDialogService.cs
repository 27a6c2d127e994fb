/*
 * Shows the copy-continue dialog modally and keeps its listener, window and view model so other
 * code can change its title and warning text while it is open and close it later. The DialogAlive
 * flag marks an open dialog and lets Dismiss close the window only once.
 */
using System.Linq;
using System.Windows;

using Elravo.UI.Core.Services;
using Elravo.UI.Core.ViewModels;
using Elravo.UI.Wpf.Views.CopyView.CopyPartView;

namespace Elravo.UI.Wpf.Services
{
    /// <summary>
    /// コピー継続ダイアログのサービスクラス
    /// </summary>
    public class CopyContinueDialogService : ICopyContinueDialogService
    {
        /// <summary>
        /// 継続ダイアログが開いているか
        /// </summary>
        public bool DialogAlive { get; set; }

        /// <summary>
        /// 継続ダイアログを操作するリスナー
        /// </summary>
        private ICopyContinueDialogListener continueDialogListener;

        /// <summary>
        /// ダイアログのウィンドウ情報
        /// </summary>
        private Window progressWindow;

        /// <summary>
        /// 継続ダイアログを制御するVM
        /// </summary>
        private CopyContinueDialogViewModel continueDialogViewModel;

        /// <summary>
        /// Returns the listener given to the latest Show, or null before any Show.
        /// </summary>
        public ICopyContinueDialogListener GetCopyContinueListener()
        {
            return this.continueDialogListener;
        }

        /// <summary>
        /// ウィンドウを表示する
        /// </summary>
        public void Show(ICopyContinueDialogListener listener, string title, string warningMessageTitle, string warningMessage)
        {
            this.continueDialogListener = listener;

            this.continueDialogViewModel = new CopyContinueDialogViewModel(this, title, warningMessageTitle, warningMessage);

            this.progressWindow = this.CreateContinueWindow();
            this.progressWindow.DataContext = this.continueDialogViewModel;

            // コピー継続ダイアログ起動中フラグを上げる
            this.DialogAlive = true;
            // The flag is set before ShowDialog because ShowDialog blocks until the window closes,
            // and Dismiss must see the dialog as open meanwhile.
            this.progressWindow.ShowDialog();
        }

        private Window CreateContinueWindow()
        {
            return new CopyContinueDialogView
            {
                Owner = System.Windows.Application.Current.Windows
                    .OfType<Window>()
                    .SingleOrDefault(w => w.IsActive),
                ShowInTaskbar = false,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
            };
        }

        /// <summary>
        /// メッセージのみ更新する。表示はしない。
        /// </summary>
        public void UpdateMessage(string message)
        {
            // Before any Show there is no view model, so the message is dropped.
            if (this.continueDialogViewModel != null)
            {
                this.continueDialogViewModel.WarningMessage = message;
            }
        }

        /// <summary>
        /// タイトルを更新する
        /// </summary>
        public void UpdateTitle(string title)
        {
            // The title is set on both the view model and the window itself so the two stay the
            // same.
            if (this.continueDialogViewModel != null)
            {
                this.continueDialogViewModel.Title = title;
            }

            if (this.progressWindow != null)
            {
                this.progressWindow.Title = title;
            }
        }

        /// <summary>
        /// ダイアログを閉じる
        /// </summary>
        public void Dismiss()
        {
            // DialogAlive is cleared only here, so a second Dismiss does nothing; the window field
            // stays set after closing.
            if (this.DialogAlive)
            {
                this.DialogAlive = false;
                this.progressWindow.Close();
            }
        }
    }
}
