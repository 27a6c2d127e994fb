/*
 * Declares the push scan setting dialog, shown for a device context and one scan key type; Dismiss
 * closes it.
 */
using System;
using Elravo.Common.Descriptor.Application;
using Elravo.UI.Core.ValueObjects;
using Elravo.UI.Core.ViewModels;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// プッシュスキャン設定ダイアログ
    /// </summary>
    public interface IPushScanSettingDialogService
    {
        void Dismiss();
        void Show(DeviceContext context, PushScanSettingInfo.Types.ScanKeyType scanKeyType);
    }
}
