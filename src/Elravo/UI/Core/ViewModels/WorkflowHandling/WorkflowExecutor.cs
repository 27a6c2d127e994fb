/*
 * Picks the user-facing error description for a failed workflow job by routing an error code to
 * the matching IErrorMessageService method. The first overload routes on the function code derived
 * from the error code. The overload that also takes a scan action first catches local save-folder
 * failures, then routes on the action, and falls back to the first overload for any other action.
 * The service is resolved from the MvvmCross container on every call, so it must be registered
 * before either method runs.
 */
using Elravo.Common.Descriptor.Device;
using Elravo.Common.Error;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ValueObjects;
using MvvmCross.Platform;

namespace Elravo.UI.Core.ViewModels.WorkflowHandling
{
    /// <summary>
    /// ワークフローの実行
    /// </summary>
    public static class WorkflowExecutor
    {
        /// <summary>
        /// ジョブのエラーの知らせ: エラーの機能(スキャン、保存、メール、アプリで開く)ごとのメッセージ。
        /// ほかの機能のエラーはスキャンのエラーとして
        /// </summary>
        public static ErrorInfo GetErrorInfo(ElravoCoreErrorCode errorCode, DeviceInfoCapability deviceInfo)
        {
            var errorMessageService = Mvx.Resolve<IErrorMessageService>();
            // Only the function code derived from errorCode chooses the branch; deviceInfo is
            // passed through unchanged to whichever message method is picked.
            switch (errorCode.GetFunctionCode())
            {
                case FunctionCode.SaveFile:
                    return errorMessageService.GetSaveFileToLocalErrorInfo(errorCode, deviceInfo);
                case FunctionCode.SendEmail:
                    return errorMessageService.GetSendEmailErrorInfo(errorCode, deviceInfo);
                case FunctionCode.OpenByApp:
                    return errorMessageService.GetOpenByApplicationErrorInfo(errorCode, deviceInfo);
                default:
                    // The scan function and any function code not listed above land here.
                    return errorMessageService.GetScanErrorInfo(errorCode, deviceInfo);
            }
        }

        /// <summary>
        /// スキャン後の動作のエラーの知らせ: ファイルを書けなかったときは保存のエラー、ほかは動作(メールで送る、クラウド、
        /// SharePoint、FTP、SharePoint Online)ごとのメッセージ。そのほかの動作は機能ごとのメッセージ
        /// </summary>
        public static ErrorInfo GetErrorInfo(ElravoCoreErrorCode errorCode, DeviceInfoCapability deviceInfo, ScanAction scanAction)
        {
            var errorMessageService = Mvx.Resolve<IErrorMessageService>();
            // These three local-folder errors take precedence over the action, so even an e-mail
            // or cloud action reports them as a save-to-local failure.
            if (errorCode == ElravoCoreErrorCode.AppSaveDirectoryNotFoundError || errorCode == ElravoCoreErrorCode.AppSaveUnauthorizedAccessError || errorCode == ElravoCoreErrorCode.AppSavePathTooLongError)
            {
                return errorMessageService.GetSaveFileToLocalErrorInfo(errorCode, deviceInfo);
            }
            switch (scanAction)
            {
                case ScanAction.SendEmail:
                    return errorMessageService.GetSendToEmailErrorInfo(errorCode, deviceInfo);
                case ScanAction.SaveToCloud:
                    return errorMessageService.GetSaveFileToCloudErrorInfo(errorCode, deviceInfo);
                case ScanAction.SaveToSharePoint:
                    return errorMessageService.GetSharePointError(errorCode, true, deviceInfo);
                case ScanAction.SaveToFTP:
                    return errorMessageService.GetSaveFileToFTPServerErrorInfo(errorCode, deviceInfo);
                case ScanAction.SaveToSharePointOnline:
                    return errorMessageService.GetSaveFileToSharePointOnlineErrorInfo(errorCode, deviceInfo);
                default:
                    // Actions not listed, such as ShowSaveToPC, fall back to function-code
                    // routing, so the same error code can still map to save, e-mail or open-by-app
                    // messages.
                    return GetErrorInfo(errorCode, deviceInfo);
            }
        }
    }
}
