/*
 * Declares the dialog for a workflow's file action settings. Show takes the caller as listener,
 * the settings container, the scan capability and the workflow mode, and GetListener returns the
 * listener.
 */
using Elravo.Common.Descriptor.BaseFunc;
using Elravo.UI.Core.DisplayObjects;
using Elravo.UI.Core.ValueObjects;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// ワークフローのファイルアクションの設定のダイアログの結果を受け取る
    /// </summary>
    public interface IWorkflowFileActionSettingDialogListener
    {
    }

    /// <summary>
    /// ワークフローのファイルアクションの設定のダイアログ
    /// </summary>
    public interface IWorkflowFileActionSettingDialogService
    {
        /// <summary>
        /// When scanMode is omitted, it defaults to ScanMode.SCAN_TYPE_SCAN.
        /// </summary>
        void Show(IWorkflowFileActionSettingDialogListener listener, FileActionSettingContainer settingContainer,
            ScanCapability capability, WorkflowMode mode, ScanMode scanMode = ScanMode.SCAN_TYPE_SCAN);

        void Dismiss();

        IWorkflowFileActionSettingDialogListener GetListener();
    }
}
