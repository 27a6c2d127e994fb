/*
 * Carries the content of a message dialog that asks whether to continue: type, title, text,
 * buttons, an optional support-site link and whether the window's close box works. The opener
 * fills these settable properties after construction. ClosedCommand runs whatever close action the
 * opener stored, and does nothing when none was set.
 */
using System;
using System.Collections.Generic;
using Elravo.UI.Core.Services;
using MvvmCross.Core.ViewModels;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// 続けるかを尋ねるメッセージダイアログ
    /// </summary>
    public class CanContinueMessageDialogViewModel : MvxViewModel
    {
        private readonly ICanContinueMessageDialogViewService service;

        public CanContinueMessageDialogViewModel(ICanContinueMessageDialogViewService service)
        {
            this.service = service;
        }

        public MessageDialogType MessageType { get; set; }
        public string Title { get; set; }
        public string Message { get; set; }
        public List<MessageDialogButton> Buttons { get; set; }
        public bool ShouldShowSupportSiteButton { get; set; }
        public string Url { get; set; }

        /// <summary> ウィンドウの閉じるボタンで閉じられる </summary>
        public bool CanClose { get; set; }

        /// <summary> ウィンドウを閉じた時の処理 </summary>
        public Action formCloseAction { get; set; }

        /// <summary> ウィンドウを閉じた </summary>
        public IMvxCommand ClosedCommand => new MvxCommand(() => formCloseAction?.Invoke());
    }
}
