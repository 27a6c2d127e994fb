/*
 * Edits the save-to-cloud file action: it keeps the metadata setting, the list of cloud services
 * that can be chosen, and the chosen one. The list stays empty until LoadCloudServiceInfos asks
 * the cloud type service for the supported types, and the constructor does not call it. The
 * selection command hands this view model to the same service's selection dialog.
 */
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
        /// <summary>
        /// Starts as an empty array so bindings see an empty list rather than null before
        /// LoadCloudServiceInfos runs.
        /// </summary>
        private IReadOnlyList<CloudServiceType> cloudServiceInfos = new CloudServiceType[0];
        private CloudServiceType selectedService;

        public SaveCloudActionSettingViewModel(FileActionSettingContainer settingContainer, IEnumerable<FileType> supportedFileTypes, MetadataSetting metaDataSetting)
            : base(settingContainer, supportedFileTypes)
        {
            MetadataSetting = metaDataSetting;
        }

        /// <summary> メタデータの設定(なければ null) </summary>
        public MetadataSetting MetadataSetting { get; }

        /// <summary> 保存先に選べるクラウドのサービス </summary>
        public IReadOnlyList<CloudServiceType> CloudServiceInfos
        {
            get => cloudServiceInfos;
            private set => SetProperty(ref cloudServiceInfos, value);
        }

        /// <summary> 保存先のクラウドのサービス </summary>
        public CloudServiceType SelectedService
        {
            get => selectedService;
            set => SetProperty(ref selectedService, value);
        }

        /// <summary> 保存先のクラウドのサービスを選ぶダイアログ </summary>
        public IMvxCommand SelectCloudServiceCommand => new MvxCommand(() => Mvx.Resolve<ICloudTypeService>().ShowCloudServiceSelectionDialog(this));

        /// <summary> 選べるクラウドのサービスを読み直す </summary>
        public void LoadCloudServiceInfos()
        {
            // Copies the supported types into a new list. Assigning through the private setter
            // raises the change notification, so a bound list refreshes after each reload.
            CloudServiceInfos = Mvx.Resolve<ICloudTypeService>().GetSupportedCloudTypes().ToList();
        }
    }
}
