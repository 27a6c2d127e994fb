/*
 * Declares the print detail setting dialog. Show takes the caller as listener, the printer
 * capabilities, the current settings and the default settings. On OK, the listener's
 * PrintDetailSettingChanged receives the chosen setting.
 */
using System;
using Elravo.UI.Core.ValueObjects;
using Elravo.UI.Core.ViewModels;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// 印刷の詳細設定ダイアログ
    /// </summary>
    public interface IPrintDetailSettingDialogService
    {
        void Show(IPrintDetailSettingDialogListener listener, UIPrintCapability capabilities, UIPrintSetting currentSettings, UIPrintSetting defaultUISetting);
        /// <summary>
        /// Returns the listener that was given to Show.
        /// </summary>
        IPrintDetailSettingDialogListener GetListener();
        void Dismiss();
    }

    /// <summary>
    /// 印刷の詳細設定ダイアログを出した側
    /// </summary>
    public interface IPrintDetailSettingDialogListener
    {
        /// <summary> 詳細設定のダイアログの OK: その設定にする </summary>
        void PrintDetailSettingChanged(UIPrintSetting setting);
    }
}
