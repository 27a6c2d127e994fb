/*
 * Lets the user pick a cloud storage service. The list comes from the cloud type service when the
 * dialog is created, and the preselected entry is copied from the save-to-cloud setting view
 * model. The select command then tells the service that a choice was made.
 */
using System.Collections.Generic;
using System.Linq;
using Elravo.Common.Descriptor.Element;
using Elravo.UI.Core.Services.Cloud;
using Elravo.UI.Core.ViewModels.FileActionSettingViewModel;
using MvvmCross.Core.ViewModels;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// 保存先のクラウドのサービスを選ぶダイアログ
    /// </summary>
    public class CloudServiceSelectionDialogViewModel : MvxViewModel
    {
        private readonly ICloudTypeService service;

        public CloudServiceSelectionDialogViewModel(ICloudTypeService service, SaveCloudActionSettingViewModel settingViewModel)
        {
            this.service = service;
            // ToList takes a snapshot, so types the service reports later do not appear in this
            // dialog.
            Services = service.GetSupportedCloudTypes().ToList();
            // Copied once and not written back to settingViewModel; OnCloudServiceSelected takes
            // no argument, so the choice is available only through SelectedService.
            SelectedService = settingViewModel.SelectedService;
        }

        /// <summary> 選べるサービス </summary>
        public IReadOnlyList<CloudServiceType> Services { get; }

        /// <summary> 選んだサービス </summary>
        public CloudServiceType SelectedService { get; set; }

        /// <summary> 選んだサービスに決める </summary>
        public IMvxCommand SelectCommand => new MvxCommand(() => service.OnCloudServiceSelected());
    }
}
