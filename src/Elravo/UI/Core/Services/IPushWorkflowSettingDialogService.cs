/*
 * Declares the push workflow setting dialog, shown for a device context and closed by Dismiss.
 */
using System;
using Elravo.UI.Core.ViewModels;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// プッシュワークフロー設定ダイアログ
    /// </summary>
    public interface IPushWorkflowSettingDialogService
    {
        void Dismiss();
        void Show(DeviceContext deviceContext);
    }
}
