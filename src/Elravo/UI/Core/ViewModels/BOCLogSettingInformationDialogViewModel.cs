/*
 * Backs an information dialog about the operation log setting. It holds the privacy policy URL to
 * show and the device concerned, both fixed at construction, and closes through its dialog
 * service.
 */
using Elravo.Common.Descriptor.Device;
using Elravo.UI.Core.Services;
using MvvmCross.Core.ViewModels;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// 稼働ログ設定の案内ダイアログ
    /// </summary>
    public class BOCLogSettingInformationDialogViewModel : MvxViewModel
    {
        private readonly IBOCLogSettingInformationDialogService service;

        public BOCLogSettingInformationDialogViewModel(IBOCLogSettingInformationDialogService service, string bocLogPrivacyPolicyURL, DeviceInfoCapability deviceInfoCapability)
        {
            this.service = service;
            // Stored exactly as given, with no check here.
            BOCLogPrivacyPolicyURL = bocLogPrivacyPolicyURL;
            DeviceInfoCapability = deviceInfoCapability;
        }

        /// <summary> プライバシーポリシーのページ </summary>
        public string BOCLogPrivacyPolicyURL { get; }

        /// <summary> 対象のデバイス </summary>
        public DeviceInfoCapability DeviceInfoCapability { get; }

        /// <summary> 閉じる </summary>
        public IMvxCommand CloseCommand => new MvxCommand(() => service.Dismiss());
    }
}
