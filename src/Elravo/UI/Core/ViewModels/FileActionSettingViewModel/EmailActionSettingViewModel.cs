/*
 * Email-attachment variant of the file action settings screen. The base class handles file type,
 * folder and file name, and this class adds only the metadata setting and scan mode given at
 * construction for the view to read.
 */
using System.Collections.Generic;
using Elravo.Common.Descriptor.Element;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ValueObjects;
using FileType = Elravo.UI.Core.ValueObjects.FileType;

namespace Elravo.UI.Core.ViewModels.FileActionSettingViewModel
{
    /// <summary>
    /// ファイルアクション設定: メールに添付
    /// </summary>
    public class EmailActionSettingViewModel : FileActionSettingViewModelBase
    {
        public EmailActionSettingViewModel(FileActionSettingContainer settingContainer, IEnumerable<FileType> supportedFileTypes, MetadataSetting metaDataSetting, ScanMode mode)
            : base(settingContainer, supportedFileTypes)
        {
            MetadataSetting = metaDataSetting;
            Mode = mode;
        }

        /// <summary> メタデータの設定(なければ null) </summary>
        public MetadataSetting MetadataSetting { get; }

        /// <summary> スキャンの種類 </summary>
        public ScanMode Mode { get; }
    }
}
