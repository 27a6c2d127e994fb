/*
 * Lists the files found in a license directory and shows the text of whichever one is selected,
 * reading it from disk when the selection is set; closing goes through the information dialog
 * service.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Elravo.UI.Core.Services;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// ライセンスの情報
    /// </summary>
    public class LicenseInformationViewModel : MvxViewModel
    {
        private readonly IInformationDialogService service;

        private IFile selectedFile;
        private string text = string.Empty;

        public LicenseInformationViewModel(IInformationDialogService service, IDirectory licenseDirectory)
        {
            this.service = service;
            LicenseDirectory = licenseDirectory;
            // A null Value from the file visit service yields an empty list, so Files is never
            // null.
            Files = Mvx.Resolve<IFileVisitService>().GetFiles(licenseDirectory).Value?.ToList() ?? new List<IFile>();
        }

        /// <summary> ライセンスの文書のフォルダ </summary>
        public IDirectory LicenseDirectory { get; }

        /// <summary> ライセンスの文書 </summary>
        public IList<IFile> Files { get; }

        /// <summary> 表示する文書 (選ぶとその文章を読む) </summary>
        public IFile SelectedFile
        {
            get => selectedFile;
            set
            {
                SetProperty(ref selectedFile, value);
                // The file is read and decoded as UTF-8 on every set, even when the same file is
                // set again; a null selection clears the text.
                Text = value == null ? string.Empty : Encoding.UTF8.GetString(Mvx.Resolve<IFileService>().ReadAllBytesInFile(value.Path));
            }
        }

        /// <summary> 選んだ文書の文章 </summary>
        public string Text
        {
            get => text;
            private set => SetProperty(ref text, value);
        }

        /// <summary> 閉じる </summary>
        public IMvxCommand CloseCommand => new MvxCommand(() => service.Dismiss());
    }
}
