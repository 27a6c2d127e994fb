/*
 * Backs both the dialog asking whether to take over devices from the old status monitor and the
 * dialog listing the devices taken over. IsContinue records the answer: ContinueCommand sets it
 * before dismissing, and CloseCommand dismisses without touching it, leaving it false unless
 * something else set it.
 */
using System.Collections.Generic;
using Elravo.UI.Core.Services;
using MvvmCross.Core.ViewModels;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// 古いステータスモニターから引き継ぐかを尋ねるダイアログと、引き継いだデバイスを知らせるダイアログ
    /// </summary>
    public class StatusMonitorImportDialogViewModel : MvxViewModel
    {
        private readonly IStatusMonitorImportService service;

        public StatusMonitorImportDialogViewModel(IStatusMonitorImportService service, IList<string> foundDevices = null)
        {
            this.service = service;
            // A null list becomes an empty array, so FoundDevices is never null.
            FoundDevices = foundDevices ?? new string[0];
        }

        /// <summary> 引き継ぐことにした </summary>
        public bool IsContinue { get; set; }

        /// <summary> 引き継いだデバイスのプリンター名 </summary>
        public IList<string> FoundDevices { get; }

        /// <summary> 引き継ぐ </summary>
        public IMvxCommand ContinueCommand => new MvxCommand(() =>
        {
            IsContinue = true;
            service.DismissUI();
        });

        /// <summary> 閉じる(引き継がない) </summary>
        public IMvxCommand CloseCommand => new MvxCommand(() => service.DismissUI());
    }
}
