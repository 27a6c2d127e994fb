using System.Collections.Generic;
using Elravo.Common.Descriptor.Element;
using Elravo.UI.Core.ValueObjects;
using FileType = Elravo.UI.Core.ValueObjects.FileType;

namespace Elravo.UI.Core.ViewModels.FileActionSettingViewModel
{
    /// <summary>
    /// ファイルアクション設定: クラウドに保存
    /// </summary>
    public class SaveCloudActionSettingViewModel : FileActionSettingViewModelBase
    {
        public SaveCloudActionSettingViewModel(FileActionSettingContainer settingContainer, IEnumerable<FileType> supportedFileTypes, MetadataSetting metaDataSetting)
            : base(settingContainer, supportedFileTypes)
        {
            MetadataSetting = metaDataSetting;
        }

        /// <summary> メタデータの設定(なければ null) </summary>
        public MetadataSetting MetadataSetting { get; }
    }
}
