/*
 * Declares the device scan button setting dialog and the display data it uses.
 * GetScanKeySettingDisplayInfoList gives one ScanKeySettingDisplayInfo for each supported button,
 * and GetPushWorkflowDisplayInfo describes the workflow button. OnSettingFinished is raised when
 * the dialog closes.
 */
using System;
using System.Collections.Generic;
using Elravo.Common.Descriptor.Application;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// デバイスのスキャンボタンひとつの表示情報
    /// </summary>
    public class ScanKeySettingDisplayInfo
    {
        /// <summary>
        /// Label shown for the button.
        /// </summary>
        public string DisplayName { get; set; }
        /// <summary>
        /// Icon path for the normal state; PressedIconPath holds the icon path for the pressed
        /// state.
        /// </summary>
        public string NormalIconPath { get; set; }
        public string PressedIconPath { get; set; }

        /// <summary> ボタンの種類 </summary>
        public PushScanSettingInfo.Types.ScanKeyType ScanKeyType { get; set; }
    }

    /// <summary>
    /// デバイスのボタンに登録するワークフローの表示情報(デバイスが対応しなければ空)
    /// </summary>
    public class PushWorkflowDisplayInfo
    {
        /// <summary>
        /// Has the same display fields as ScanKeySettingDisplayInfo but no scan key type.
        /// </summary>
        public string DisplayName { get; set; }
        public string NormalIconPath { get; set; }
        public string PressedIconPath { get; set; }
    }

    /// <summary>
    /// デバイスのスキャンボタンの設定のダイアログ
    /// </summary>
    public interface IScanKeySettingDialogService
    {
        /// <summary>
        /// Callers that need to know when the dialog closes subscribe to OnSettingFinished.
        /// </summary>
        void Show(DeviceContext context);

        void Dismiss();

        /// <summary> ダイアログを閉じた </summary>
        event EventHandler OnSettingFinished;

        /// <summary> デバイスが対応するスキャンボタン </summary>
        List<ScanKeySettingDisplayInfo> GetScanKeySettingDisplayInfoList(DeviceContext context);

        PushWorkflowDisplayInfo GetPushWorkflowDisplayInfo(DeviceContext context);
    }
}
