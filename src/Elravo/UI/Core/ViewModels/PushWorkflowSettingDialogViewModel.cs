/*
 * Backs the push workflow setting dialog, handing its view the target device and a command that
 * asks the dialog service to dismiss it.
 */
using Elravo.UI.Core.Services;
using MvvmCross.Core.ViewModels;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// プッシュワークフロー設定ダイアログ
    /// </summary>
    public class PushWorkflowSettingDialogViewModel : MvxViewModel
    {
        private readonly IPushWorkflowSettingDialogService service;

        public PushWorkflowSettingDialogViewModel(IPushWorkflowSettingDialogService service, DeviceContext deviceContext)
        {
            this.service = service;
            // Stored as given; nothing here checks it for null.
            DeviceContext = deviceContext;
        }

        /// <summary> 対象のデバイス </summary>
        public DeviceContext DeviceContext { get; }

        /// <summary> 閉じる </summary>
        public IMvxCommand CloseCommand => new MvxCommand(() => service.Dismiss());
    }
}
