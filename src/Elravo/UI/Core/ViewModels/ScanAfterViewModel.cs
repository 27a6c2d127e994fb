/*
 * Shows scanned pages and turns an action pick into that action's dialog. Init stores the scanned
 * data, or an empty one for null, and wraps each page in a display object. When the embedded
 * list's SelectedAction changes to a non-null item, the dialog service is shown for that action
 * with this view model as listener, and the selection is reset.
 */
using System.Collections.Generic;
using System.Linq;
using Elravo.UI.Core.DisplayObjects;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ValueObjects;
using MvvmCross.Core.ViewModels;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// スキャン後の画面: スキャンしたページと、それに行う動作の選択 (選ぶとその動作のダイアログを開く)
    /// </summary>
    public class ScanAfterViewModel : MvxViewModel, IScanActionDialogListener
    {
        private readonly IScanActionDialogService scanActionDialogService;
        private readonly INavigationService navigationService;
        private readonly IBitmapService bitmapService;

        public ScanAfterViewModel(IScanActionDialogService scanActionDialogService, INavigationService navigationService, IBitmapService bitmapService)
        {
            this.scanActionDialogService = scanActionDialogService;
            this.navigationService = navigationService;
            this.bitmapService = bitmapService;
            // Property initializers run before the constructor body, so ScanActionViewModel
            // already exists when this handler is attached.
            ScanActionViewModel.PropertyChanged += (sender, e) =>
            {
                var action = ScanActionViewModel.SelectedAction;
                if (e.PropertyName == nameof(ScanActionViewModel.SelectedAction) && action != null)
                {
                    scanActionDialogService.Show(this, action.ScanAction, ScannedData);
                    // Resetting to null raises the event again, but the null check stops it there,
                    // and the same action can then be picked again.
                    ScanActionViewModel.SelectedAction = null;
                }
            };
        }

        /// <summary> スキャンして得たもの </summary>
        public ScannedData ScannedData { get; private set; } = new ScannedData();

        /// <summary> スキャンしたページ </summary>
        public IList<ScannedPageDisplayObject> ScannedPages { get; private set; } = new List<ScannedPageDisplayObject>();

        /// <summary> スキャン後の動作の選択 </summary>
        public ScanActionViewModel ScanActionViewModel { get; } = new ScanActionViewModel();

        /// <summary> ホーム画面へ </summary>
        public IMvxCommand HomeCommand => new MvxCommand(() => navigationService.MoveTo(Pages.HomePage));

        public void Init(ScannedData scannedData)
        {
            ScannedData = scannedData ?? new ScannedData();
            ScannedPages = ScannedData.Pages.Select(page => new ScannedPageDisplayObject(page, bitmapService)).ToList();
        }
    }
}
