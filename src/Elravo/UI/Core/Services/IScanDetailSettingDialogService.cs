/*
 * Declares the scan detail setting dialog. Show takes the caller as listener, the device info, its
 * scan capability and the workflow mode. GetListener returns the listener and Dismiss closes the
 * dialog. The listener interface declares no members.
 */
using System;
using Elravo.UI.Core.ValueObjects;
using Elravo.UI.Core.ViewModels;
using Elravo.Common.Descriptor.BaseFunc;
using Elravo.Common.Descriptor.Device;
using Elravo.UI.Core.DisplayObjects;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// スキャンの詳細設定ダイアログ
    /// </summary>
    public interface IScanDetailSettingDialogService
    {
        void Show(IScanDetailSettingDialogListener listener, DeviceInfoCapability devInfo, ScanCapability scanCapability, WorkflowMode mode);
        IScanDetailSettingDialogListener GetListener();
        void Dismiss();
    }

    /// <summary>
    /// スキャンの詳細設定ダイアログを出した側
    /// </summary>
    public interface IScanDetailSettingDialogListener
    {
    }
}
