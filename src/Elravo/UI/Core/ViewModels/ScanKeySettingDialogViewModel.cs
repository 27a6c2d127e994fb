/*
 * Backs the dialog that lists a device's scan buttons. The constructor asks the dialog service
 * once for the button rows and the push-workflow row of the given device, and each command opens a
 * further dialog for that same device. Nothing reloads the lists, so they show the device as it
 * was when the dialog was built.
 */
using System.Collections.Generic;
using Elravo.UI.Core.Services;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// デバイスのスキャンボタンの設定のダイアログ
    /// </summary>
    public class ScanKeySettingDialogViewModel : MvxViewModel
    {
        private readonly IScanKeySettingDialogService service;

        /// <summary>
        /// The context passed here is the device every command later opens a dialog for. The
        /// commands resolve their dialog services from Mvx only when they run, not at construction.
        /// </summary>
        public ScanKeySettingDialogViewModel(IScanKeySettingDialogService service, DeviceContext context)
        {
            this.service = service;
            Context = context;
            ScanKeys = service.GetScanKeySettingDisplayInfoList(context);
            PushWorkflow = service.GetPushWorkflowDisplayInfo(context);
        }

        /// <summary> 設定するデバイス </summary>
        public DeviceContext Context { get; }

        /// <summary> デバイスが対応するスキャンボタン </summary>
        public List<ScanKeySettingDisplayInfo> ScanKeys { get; }

        /// <summary> ボタンに登録するワークフロー </summary>
        public PushWorkflowDisplayInfo PushWorkflow { get; }

        /// <summary> 閉じる </summary>
        public IMvxCommand CloseCommand => new MvxCommand(() => service.Dismiss());

        /// <summary> キーの設定のダイアログ </summary>
        public IMvxCommand ScanKeyCommand => new MvxCommand<ScanKeySettingDisplayInfo>(key =>
            Mvx.Resolve<IPushScanSettingDialogService>().Show(Context, key.ScanKeyType));

        /// <summary> プッシュワークフローの設定のダイアログ </summary>
        public IMvxCommand PushWorkflowCommand => new MvxCommand(() =>
            Mvx.Resolve<IPushWorkflowSettingDialogService>().Show(Context));
    }
}
