using Elravo.Common.Descriptor.Device;
using Elravo.Common.Error;
using Elravo.UI.Core.Services;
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
            switch (errorCode.GetFunctionCode())
            {
                case FunctionCode.SaveFile:
                    return errorMessageService.GetSaveFileToLocalErrorInfo(errorCode, deviceInfo);
                case FunctionCode.SendEmail:
                    return errorMessageService.GetSendEmailErrorInfo(errorCode, deviceInfo);
                case FunctionCode.OpenByApp:
                    return errorMessageService.GetOpenByApplicationErrorInfo(errorCode, deviceInfo);
                default:
                    return errorMessageService.GetScanErrorInfo(errorCode, deviceInfo);
            }
        }
    }
}
