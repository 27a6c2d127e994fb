/*
 * Shared logic for choosing files to print. Init loads the shortcut folders for a print source.
 * Selecting a shortcut lists the files in that folder that the subclass's filter service accepts,
 * and Browse picks files from elsewhere. Next gathers the checked folder files and the browsed
 * files into one path list and navigates to the print preview with it.
 */
using System.Collections.Generic;
using System.Linq;
using Elravo.Common.Error;
using Elravo.UI.Core.DisplayObjects;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ValueObjects;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// 印刷する写真か文書を選ぶ画面の共通部分: よく使うフォルダ、そのフォルダの印刷できるファイル、ほかの場所から選ぶ。次は印刷プレビュー
    /// </summary>
    public abstract class PrintSelectViewModelBase : MvxViewModel
    {
        private readonly INavigationService navigationService;
        private readonly IFileFilterService fileFilterService;
        private ShortcutInfo selectedShortcut;
        private IList<FileDisplayObject> files = new List<FileDisplayObject>();

        protected PrintSelectViewModelBase(INavigationService navigationService, IFileFilterService fileFilterService)
        {
            this.navigationService = navigationService;
            this.fileFilterService = fileFilterService;
        }

        /// <summary> 写真か文書か </summary>
        public PrintSource PrintSource { get; private set; }

        /// <summary> ファイルを選ぶダイアログの種類 </summary>
        protected abstract PrintMode PrintMode { get; }

        /// <summary> よく使うフォルダ </summary>
        public IList<ShortcutInfo> Shortcuts { get; private set; } = new List<ShortcutInfo>();

        /// <summary> 選んだフォルダ (選ぶとその中の印刷できるファイルを並べる) </summary>
        public ShortcutInfo SelectedShortcut
        {
            get => selectedShortcut;
            set
            {
                SetProperty(ref selectedShortcut, value);
                // A null shortcut, a shortcut with no directory, or a null Value from the file
                // visit service all give an empty list.
                var found = value?.Directory == null ? null : Mvx.Resolve<IFileVisitService>().GetFiles(value.Directory).Value;
                // The list is rebuilt with new display objects each time, so checks made in the
                // previous folder are not kept.
                Files = (found ?? Enumerable.Empty<IFile>()).Where(fileFilterService.ShouldHandleFile).Select(file => new FileDisplayObject(file)).ToList();
            }
        }

        /// <summary> フォルダの印刷できるファイル </summary>
        public IList<FileDisplayObject> Files
        {
            get => files;
            private set => SetProperty(ref files, value);
        }

        /// <summary> ほかの場所から選んだファイル </summary>
        public IList<IFile> BrowsedFiles { get; private set; } = new List<IFile>();

        /// <summary> ほかの場所からファイルを選ぶ </summary>
        public IMvxCommand BrowseCommand => new MvxCommand(() =>
        {
            // Replaces the earlier browsed files rather than adding to them; a null answer from
            // the open service becomes an empty list.
            BrowsedFiles = Mvx.Resolve<IExternalFileOpenService>().GetSelectFiles(fileFilterService.GetShouldHandleFiles().ToList(), true, PrintMode) ?? new List<IFile>();
            // BrowsedFiles has a plain auto setter, so the change has to be raised by hand.
            RaisePropertyChanged(nameof(BrowsedFiles));
        });

        /// <summary> 選んだファイルを印刷プレビューへ </summary>
        public IMvxCommand NextCommand => new MvxCommand(() =>
        {
            // Folder files come first, then browsed ones: two checked folder files and one browsed
            // file give three paths in that order.
            var selected = Files.Where(f => f.IsSelected).Select(f => f.File.Path).Concat(BrowsedFiles.Select(f => f.Path)).ToList();
            if (selected.Count > 0)
            {
                // The anonymous object's member names match the parameters of
                // PrintPreviewViewModel.Init, files and printSource. With nothing selected the
                // command does nothing.
                TopViewModel.MoveToDevicePage(navigationService, Pages.PRINT_PREVIEW, new { files = selected, printSource = PrintSource }, device =>
                    Mvx.Resolve<IErrorMessageService>().GetPrintCapabilityErrorInfo(ElravoCoreErrorCode.DevicePrintNetworkUnreachableError, device));
            }
        });

        /// <summary> ホーム画面へ </summary>
        public IMvxCommand HomeCommand => new MvxCommand(() => navigationService.MoveTo(Pages.HomePage));

        public void Init(PrintSource printSource)
        {
            PrintSource = printSource;
            Shortcuts = Mvx.Resolve<IShortcutListService>().GetShortcutFolderList(printSource);
        }
    }
}
