/*
 * Passes the user's yes or no to the callback given at construction; the view model does not close
 * the dialog, and each press calls the callback again.
 */
using System;
using MvvmCross.Core.ViewModels;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// お知らせを受け取るかを尋ねるダイアログ
    /// </summary>
    public class OfferingPrepareDialogViewModel : MvxViewModel
    {
        private readonly Action<bool> onDecided;

        public OfferingPrepareDialogViewModel(Action<bool> onDecided)
        {
            this.onDecided = onDecided;
        }

        /// <summary> 受け取る </summary>
        public IMvxCommand AgreeCommand => new MvxCommand(() => onDecided(true));

        /// <summary> 受け取らない </summary>
        public IMvxCommand DisagreeCommand => new MvxCommand(() => onDecided(false));
    }
}
