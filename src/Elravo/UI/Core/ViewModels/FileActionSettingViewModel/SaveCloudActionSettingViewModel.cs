using System.Collections.Generic;
using Elravo.Common.Descriptor.Element;
using System.Linq;
using MvvmCross.Core.ViewModels;
using Elravo.UI.Core.Services.Cloud;
using Elravo.UI.Core.ValueObjects;
using MvvmCross.Platform;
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

        /// <summary> 保存先に選べるクラウドのサービス </summary>
        public IReadOnlyList<CloudServiceType> CloudServiceInfos { get; private set; } = new CloudServiceType[0];

        /// <summary> 保存先のクラウドのサービス </summary>
        public CloudServiceType SelectedService { get; set; }

        /// <summary> 選べるクラウドのサービスを読み直す </summary>
        /// <summary> 保存先のクラウドのサービスを選ぶダイアログ </summary>
        public IMvxCommand SelectCloudServiceCommand => new MvxCommand(() => Mvx.Resolve<ICloudTypeService>().ShowCloudServiceSelectionDialog(this));

        public void LoadCloudServiceInfos()
        {
            CloudServiceInfos = Mvx.Resolve<ICloudTypeService>().GetSupportedCloudTypes().ToList();
        }
    }
}
