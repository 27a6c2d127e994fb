/*
 * Declares the advanced scan settings dialog. Its Show takes both the current and the default UI
 * settings, along with the panel view model, the preset type, the first category to show and the
 * scan mode. The empty listener interface only tags the opener.
 */
using Elravo.UI.Core.ValueObjects;
using Elravo.UI.Core.ViewModels;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// 詳細スキャン設定ダイアログの結果を受け取る
    /// </summary>
    public interface IAdvancedScanSettingDialogListener
    {
    }

    /// <summary>
    /// 詳細スキャン設定ダイアログ
    /// </summary>
    public interface IAdvancedScanSettingDialogService
    {
        /// <summary>表示する (閉じるまで戻らない)</summary>
        void Show(IAdvancedScanSettingDialogListener listener, UIScanDisplayCapability capabilities, UIScanDisplaySetting currentSettings,
            UIScanDisplaySetting defaultUISetting, ScanParametersPanelViewModel scanParametersPanelViewModel,
            PresetSettingType presetSettingType, AdvancedScanSettingCategory initCategory, ScanMode scanMode);

        IAdvancedScanSettingDialogListener GetListener();

        void Dismiss();
    }
}
