/*
 * Holds the settings of the save-to-FTP file action: only the metadata setting passed in, plus a
 * command that resolves the FTP server setting dialog service and hands it this view model. Like
 * the other save actions without an override, it adds nothing to the action parameter itself.
 */
using System.Collections.Generic;
using Elravo.Common.DI;
using Elravo.UI.Core.Services;
using MvvmCross.Core.ViewModels;
using Elravo.Common.Descriptor.Element;
using Elravo.UI.Core.ValueObjects;
using FileType = Elravo.UI.Core.ValueObjects.FileType;

namespace Elravo.UI.Core.ViewModels.FileActionSettingViewModel
{
    /// <summary>
    /// ファイルアクション設定: FTPサーバーに保存
    /// </summary>
    public class SaveFTPActionSettingViewModel : FileActionSettingViewModelBase
    {
        public SaveFTPActionSettingViewModel(FileActionSettingContainer settingContainer, IEnumerable<FileType> supportedFileTypes, MetadataSetting metaDataSetting)
            : base(settingContainer, supportedFileTypes)
        {
            MetadataSetting = metaDataSetting;
        }

        /// <summary> メタデータの設定(なければ null) </summary>
        public MetadataSetting MetadataSetting { get; }

        /// <summary> FTP サーバーの設定のダイアログ </summary>
        public IMvxCommand FTPServerSettingCommand => new MvxCommand(() => RDI.Resolve<IOpenFTPServerSettingDialogService>().Show(this));
    }
}
