/*
 * Shared logic for file action settings screens. The constructor reads the container's current
 * setting to choose the initial file type, output folder and file name, which the view then edits
 * through the bound properties and FileSaveSettingViewModel. CreateFileActionSetting builds a new
 * FileActionSetting that makes the chosen type current, puts that type's entry first in the
 * per-type list, and keeps the other entries after it. Subclasses add values to the current type's
 * entry by overriding CompleteParam.
 */
using System.Collections.Generic;
using System.Linq;
using Elravo.Common.Descriptor.Application;
using Elravo.Common.Descriptor.Element;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ValueObjects;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using FileType = Elravo.UI.Core.ValueObjects.FileType;

namespace Elravo.UI.Core.ViewModels.FileActionSettingViewModel
{
    /// <summary>
    /// ファイルアクション設定の画面の共通部分: ファイルの種類、保存先のフォルダ、ファイル名
    /// </summary>
    public abstract class FileActionSettingViewModelBase : MvxViewModel
    {
        private FileType selectedFileType;
        private string outputDirectory;
        private readonly FileNameRule fileNameRule;

        protected FileActionSettingViewModelBase(FileActionSettingContainer settingContainer, IEnumerable<FileType> supportedFileTypes)
        {
            SettingContainer = settingContainer;
            SupportedFileTypes = supportedFileTypes.ToList();
            // 設定にあればその値、なければ選べる最初の種類、アクションの既定のフォルダ、基本モードの既定のファイル名
            var setting = settingContainer.FileActionSetting;
            // The saved entry whose type equals the setting's current type, or null when none
            // matches; the lines below treat null as using defaults.
            var current = setting.ParamsByFileTypeList.FirstOrDefault(p => p.FileSaveSetting.FileTypeOption == setting.CurrentFileType)?.FileSaveSetting;
            // When no supported type maps to the current one, FirstOrDefault returns
            // default(FileType), and the check below falls back only if that equals
            // FileType.Unknown.
            selectedFileType = SupportedFileTypes.FirstOrDefault(t => FileTypeManager.ConvertFileType(t) == setting.CurrentFileType);
            if (selectedFileType == FileType.Unknown)
            {
                // With an empty supported list this still yields the default value.
                selectedFileType = SupportedFileTypes.FirstOrDefault();
            }
            // An empty or missing saved folder falls back to the default directory for the action
            // type.
            outputDirectory = string.IsNullOrEmpty(current?.OutputDirectory) ? Mvx.Resolve<IDefaultDirectoryService>().GetPath(setting.FileActionType) : current.OutputDirectory;
            // ファイル名はルールの先頭のブロック (マクロはマクロのまま、"$" は "$$")。ほかのブロックと設定は保存するときに戻す
            fileNameRule = new FileNameRule(current?.FileNameRule ?? Elravo.Common.Descriptor.Element.FileNameRule.DefaultInstance, setting.IsAdvancedMode);
            // A saved rule with at least one name block supplies its base name; no saved entry or
            // no blocks gives the basic-mode default name. For a null current the comparison
            // becomes null > 0, which is false.
            FileSaveSettingViewModel.BaseFileName = current?.FileNameRule.NameBlockList.Count > 0 ? fileNameRule.BaseName : FileSaveSettingViewModel.DefaultFileNameForBasicScanMode;
        }

        /// <summary> 画面で変える設定 </summary>
        public FileActionSettingContainer SettingContainer { get; }

        /// <summary> 選べるファイルの種類 </summary>
        public IReadOnlyList<FileType> SupportedFileTypes { get; }

        /// <summary> 選んだファイルの種類 </summary>
        public FileType SelectedFileType
        {
            get => selectedFileType;
            set => SetProperty(ref selectedFileType, value);
        }

        /// <summary> 保存先のフォルダ </summary>
        public string OutputDirectory
        {
            get => outputDirectory;
            set => SetProperty(ref outputDirectory, value);
        }

        /// <summary> 保存先のフォルダを選ぶ </summary>
        public IMvxCommand BrowseCommand => new MvxCommand(() =>
        {
            // The current folder is the picker's starting point; a cancel or an error leaves
            // OutputDirectory unchanged.
            var selected = Mvx.Resolve<IExternalFileOpenService>().GetSelectDirectory(OutputDirectory);
            if (selected.Error == FileSystemError.None && selected.Value != null)
            {
                OutputDirectory = selected.Value.Path;
            }
        });

        /// <summary> ファイル保存設定 </summary>
        public FileSaveSettingViewModel FileSaveSettingViewModel { get; } = new FileSaveSettingViewModel();

        /// <summary>
        /// 画面で選んだ値の設定: 選んだ種類を今の種類にし、その保存先とファイル名ルール(入力した名前を先頭のブロックにし、
        /// ほかのブロックと設定はそのまま)を持たせる。その種類の保存の設定のほかの値は残す
        /// </summary>
        public FileActionSetting CreateFileActionSetting()
        {
            // Converted to the setting's type option so it can be matched against saved entries.
            var fileType = FileTypeManager.ConvertFileType(SelectedFileType);
            // Null when the chosen type has no saved entry yet, and the builders below then
            // receive null.
            var param = SettingContainer.FileActionSetting.ParamsByFileTypeList.FirstOrDefault(p => p.FileSaveSetting.FileTypeOption == fileType);
            // Puts the typed name into the rule's first block, with null becoming empty;
            // fileNameRule is a field, so each call overwrites the previous base name.
            fileNameRule.BaseName = FileSaveSettingViewModel.FileName ?? string.Empty;
            var fileSaveSetting = FileSaveSetting.CreateBuilder(param?.FileSaveSetting).SetFileTypeOption(fileType).SetOutputDirectory(OutputDirectory ?? string.Empty)
                .SetFileNameRule(fileNameRule.ConvertFileNameRule())
                .Build();
            // The list is cleared and rebuilt with the chosen type first and every other saved
            // entry after it in its old order. Example: saved PDF then JPEG, with JPEG chosen,
            // gives JPEG then PDF. Extra saved entries of the chosen type are dropped.
            var builder = FileActionSetting.CreateBuilder(SettingContainer.FileActionSetting).SetCurrentFileType(fileType).ClearParamsByFileType()
                .AddParamsByFileType(CompleteParam(FileActionParam.CreateBuilder(param).SetFileSaveSetting(fileSaveSetting)).Build());
            foreach (var other in SettingContainer.FileActionSetting.ParamsByFileTypeList.Where(p => p.FileSaveSetting.FileTypeOption != fileType))
            {
                builder.AddParamsByFileType(other);
            }
            return builder.Build();
        }

        /// <summary> 今の種類の設定に、アクションが画面で決めるほかの値を入れる </summary>
        protected virtual FileActionParam.Builder CompleteParam(FileActionParam.Builder param)
        {
            // The base version returns the builder unchanged.
            return param;
        }
    }
}
