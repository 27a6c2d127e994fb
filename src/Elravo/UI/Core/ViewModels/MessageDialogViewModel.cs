/*
 * Holds what a message dialog shows through plain settable properties, and turns the view's
 * presses into calls on the dialog service's listener and on the callbacks those properties carry.
 */
using System;
using System.Collections.Generic;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using Elravo.UI.Core.Services;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// メッセージダイアログ
    /// </summary>
    public class MessageDialogViewModel : MvxViewModel
    {
        private readonly IMessageDialogService service;

        public MessageDialogViewModel(IMessageDialogService service)
        {
            this.service = service;
        }

        /// <summary>
        /// These properties raise no change notification, so a value set after the view has read it
        /// is not shown.
        /// </summary>
        public MessageDialogType MessageType { get; set; }
        public string Title { get; set; }
        public string Message { get; set; }
        public List<MessageDialogButton> Buttons { get; set; }
        public bool ShouldShowSupportSiteButton { get; set; }
        public string Url { get; set; }
        public Action DialogClosedAction { get; set; }
        public bool ShouldShowOpenButton { get; set; }
        public string OpenButtonTitle { get; set; }
        public Action OpenCommandAction { get; set; }
        public bool ShouldShowWindowCloseButton { get; set; }

        /// <summary>ボタンが押された: ダイアログを出した側に知らせ、ボタンの非同期の処理を始める</summary>
        public IMvxCommand ButtonSelectedCommand => new MvxCommand<MessageDialogButton>(button =>
        {
            // The listener hears about the press before the button's own action starts; a null
            // button reaches the listener as null and skips the action.
            service.GetListener()?.MessageDialogButtonSelected(service, button);
            // Whatever the action returns is discarded, so the command does not wait for it.
            button?.PressedActionAsync?.Invoke();
        });

        /// <summary>サポートサイトのボタン: サポートサイトをブラウザーで開く</summary>
        public IMvxCommand OpenSupportSiteCommand => new MvxCommand(() => Mvx.Resolve<IWebBrowserService>().Open(Url));

        /// <summary>「開く」ボタン</summary>
        public IMvxCommand OpenCommand => new MvxCommand(() => OpenCommandAction?.Invoke());

        /// <summary>ウィンドウを閉じた</summary>
        public IMvxCommand ClosedCommand => new MvxCommand(() => DialogClosedAction?.Invoke());
    }
}
