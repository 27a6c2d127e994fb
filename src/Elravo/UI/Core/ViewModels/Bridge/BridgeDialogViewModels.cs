/*
 * Two dialog view models for installing an extra app: one guides the install, the other covers
 * going on without it. Each reads its text from its dialog service once, in the constructor, so
 * later changes in the service are not shown. Each closes through that service.
 */
using Elravo.Common.Descriptor.Device;
using Elravo.UI.Core.Services.Bridge;
using MvvmCross.Core.ViewModels;

namespace Elravo.UI.Core.ViewModels.Bridge
{
    /// <summary>
    /// 追加のアプリを入れるよう案内するダイアログ
    /// </summary>
    public class InstallBridgeDialogViewModel : MvxViewModel
    {
        private readonly IInstallBridgeDialogService service;

        public InstallBridgeDialogViewModel(IInstallBridgeDialogService service, DeviceInfoCapability deviceInfoCapability)
        {
            this.service = service;
            DeviceInfoCapability = deviceInfoCapability;
            // Read once here, so the message stays fixed for the life of the dialog.
            GuidanceMessage = service.GetGuidanceMessage();
        }

        /// <summary> 案内するデバイス </summary>
        public DeviceInfoCapability DeviceInfoCapability { get; }

        /// <summary> 案内の文 </summary>
        public string GuidanceMessage { get; }

        /// <summary> 閉じる </summary>
        public IMvxCommand CloseCommand => new MvxCommand(() => service.Dismiss());
    }

    /// <summary>
    /// 追加のアプリを入れずに進むときのダイアログ
    /// </summary>
    public class SkipInstallationBridgeDialogViewModel : MvxViewModel
    {
        private readonly ISkipInstallationBridgeDialogService service;

        public SkipInstallationBridgeDialogViewModel(ISkipInstallationBridgeDialogService service, DeviceInfoCapability deviceInfoCapability)
        {
            this.service = service;
            DeviceInfoCapability = deviceInfoCapability;
            // The title is read once from the service when the dialog is built.
            Title = service.GetTitle();
        }

        /// <summary> 対象のデバイス </summary>
        public DeviceInfoCapability DeviceInfoCapability { get; }

        /// <summary> ダイアログの題 </summary>
        public string Title { get; }

        /// <summary> 閉じる </summary>
        public IMvxCommand CloseCommand => new MvxCommand(() => service.Dismiss());
    }
}
