/*
 * Edits print detail settings in a dialog. It holds the device's choices, the setting being edited
 * and a default, and on OK passes the edited setting to the listener before closing.
 */
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ValueObjects;
using MvvmCross.Core.ViewModels;

namespace Elravo.UI.Core.ViewModels.Options
{
    /// <summary>
    /// 印刷の詳細設定
    /// </summary>
    public class PrintDetailSettingViewModel : MvxViewModel
    {
        private readonly IPrintDetailSettingDialogService service;

        public PrintDetailSettingViewModel(IPrintDetailSettingDialogService service, UIPrintCapability capabilities,
            UIPrintSetting currentSettings, UIPrintSetting defaultUISetting)
        {
            this.service = service;
            Capabilities = capabilities;
            CurrentSettings = currentSettings;
            DefaultUISetting = defaultUISetting;
        }

        /// <summary> デバイスが選ばせる値 </summary>
        public UIPrintCapability Capabilities { get; }

        /// <summary> 今の設定 </summary>
        public UIPrintSetting CurrentSettings { get; }

        /// <summary> 既定の設定 </summary>
        public UIPrintSetting DefaultUISetting { get; }

        /// <summary> 設定を印刷の設定にして閉じる </summary>
        public IMvxCommand OkCommand => new MvxCommand(() =>
        {
            // The listener receives this same CurrentSettings object; PrintPreviewViewModel, as a
            // listener, adopts it as its own current setting. Close skips this call, so edits are
            // not passed on.
            service.GetListener()?.PrintDetailSettingChanged(CurrentSettings);
            service.Dismiss();
        });

        /// <summary> 閉じる </summary>
        public IMvxCommand CloseCommand => new MvxCommand(() => service.Dismiss());
    }
}
