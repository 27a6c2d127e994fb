using Elravo.Common.Descriptor.Application;
using Elravo.UI.Core.Services;
using MvvmCross.Core.ViewModels;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// プッシュスキャン設定ダイアログ
    /// </summary>
    public class PushScanSettingDialogViewModel : MvxViewModel
    {
        private readonly IPushScanSettingDialogService service;

        public PushScanSettingDialogViewModel(IPushScanSettingDialogService service, DeviceContext context, PushScanSettingInfo.Types.ScanKeyType scanKeyType)
        {
            this.service = service;
            Context = context;
            ScanKeyType = scanKeyType;
        }

        /// <summary> 対象のデバイス </summary>
        public DeviceContext Context { get; }

        /// <summary> 設定するスキャンキー </summary>
        public PushScanSettingInfo.Types.ScanKeyType ScanKeyType { get; }

        /// <summary> 閉じる </summary>
        public IMvxCommand CloseCommand => new MvxCommand(() => service.Dismiss());
    }
}
