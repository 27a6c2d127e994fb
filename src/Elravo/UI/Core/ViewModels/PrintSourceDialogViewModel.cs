/*
 * Offers the print sources the print source service returns and reports the one picked to the
 * dialog service; choosing does not dismiss the dialog here, only Close does.
 */
using System.Collections.Generic;
using System.Linq;
using Elravo.UI.Core.Services;
using MvvmCross.Core.ViewModels;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// 印刷するものを選ぶダイアログ
    /// </summary>
    public class PrintSourceDialogViewModel : MvxViewModel
    {
        private readonly IPrintSourceDialogService dialogService;

        public PrintSourceDialogViewModel(IPrintSourceService printSourceService, IPrintSourceDialogService dialogService)
        {
            this.dialogService = dialogService;
            // The sources are read once, at construction, into a list.
            PrintSources = printSourceService.GetPrintSources().ToList();
        }

        /// <summary> 選べるもの </summary>
        public IList<PrintSource> PrintSources { get; }

        /// <summary> 選んだものを知らせる </summary>
        public IMvxCommand SelectCommand => new MvxCommand<PrintSource>(source => dialogService.ItemSelected(source));

        /// <summary> 閉じる </summary>
        public IMvxCommand CloseCommand => new MvxCommand(() => dialogService.Dismiss());
    }
}
