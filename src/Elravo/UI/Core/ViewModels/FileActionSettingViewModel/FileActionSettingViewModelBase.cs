using System.Collections.Generic;
using System.Linq;
using Elravo.UI.Core.ValueObjects;
using MvvmCross.Core.ViewModels;

namespace Elravo.UI.Core.ViewModels.FileActionSettingViewModel
{
    /// <summary>
    /// ファイルアクション設定の画面の共通部分
    /// </summary>
    public abstract class FileActionSettingViewModelBase : MvxViewModel
    {
        protected FileActionSettingViewModelBase(FileActionSettingContainer settingContainer, IEnumerable<FileType> supportedFileTypes)
        {
            SettingContainer = settingContainer;
            SupportedFileTypes = supportedFileTypes.ToList();
        }

        /// <summary> 画面で変える設定 </summary>
        public FileActionSettingContainer SettingContainer { get; }

        /// <summary> 選べるファイルの種類 </summary>
        public IReadOnlyList<FileType> SupportedFileTypes { get; }

        /// <summary> ファイル保存設定 </summary>
        public FileSaveSettingViewModel FileSaveSettingViewModel { get; } = new FileSaveSettingViewModel();
    }
}
