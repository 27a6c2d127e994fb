/*
 * Shared base for dialogs that apply one post-scan action to scanned pages. A subclass sets
 * SettingViewModel and names its ScanAction. Perform validates the file name and runs the optional
 * confirmation hook. It then copies the chosen setting into the shared container and the current
 * device's record, and runs the job created for that action on the scanned pages. OK dismisses
 * only when Perform returns true, so each failure shown here leaves the dialog open.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Elravo.Common.Descriptor.Application;
using Elravo.Functions.WF;
using Elravo.Functions.WF.Job;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ValueObjects;
using Elravo.UI.Core.ViewModels.FileActionSettingViewModel;
using Elravo.UI.Core.ViewModels.WorkflowHandling;
using Google.ProtocolBuffers;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// スキャン後の動作のダイアログの共通部分: 動作の設定の画面と、スキャンしたページへの動作の実行
    /// </summary>
    public abstract class ScanActionDialogViewModelBase : MvxViewModel
    {
        protected ScanActionDialogViewModelBase(IScanActionDialogService service, ScannedData scannedData, FileActionSettingContainer settingContainer)
        {
            Service = service;
            ScannedData = scannedData;
            SettingContainer = settingContainer;
        }

        protected IScanActionDialogService Service { get; }

        /// <summary> スキャンして得たもの </summary>
        public ScannedData ScannedData { get; }

        /// <summary> 動作の設定 </summary>
        public FileActionSettingContainer SettingContainer { get; }

        /// <summary> 動作の設定の画面 </summary>
        public FileActionSettingViewModelBase SettingViewModel { get; protected set; }

        /// <summary> このダイアログが行う動作 </summary>
        protected abstract ScanAction ScanAction { get; }

        /// <summary> 閉じる </summary>
        public IMvxCommand CloseCommand => new MvxCommand(() => Service.Dismiss());

        /// <summary> 動作を行い、できたら閉じる </summary>
        public IMvxCommand OkCommand => new MvxCommand(() =>
        {
            if (Perform())
            {
                Service.Dismiss();
            }
        });

        /// <summary> 選べるファイルの種類: スキャンで作れる種類のうち、スキャン後の動作で使えるもの </summary>
        protected static List<FileType> GetSupportedFileTypes()
        {
            var scanFileTypes = Mvx.Resolve<IScanFileTypeService>().GetScanFileTypeList();
            var supported = Mvx.Resolve<ISupportFileTypeFilterService>().ExtractSupportFileTypes(SupportFileTypeFilter.POST_SCAN_REVIEW, scanFileTypes.Select(FileTypeManager.ConvertFileType).ToList());
            // Kept in scan-list order: if the scan types are A, B, C and only the converted A and
            // C are supported, the result is A, C.
            return scanFileTypes.Where(fileType => supported.Contains(FileTypeManager.ConvertFileType(fileType))).ToList();
        }

        /// <summary>
        /// ファイル名を確かめてから、ワークフローエンジンのこの動作の実行でスキャンしたページに動作を行う。
        /// だめなときは理由をメッセージのダイアログで知らせる
        /// </summary>
        public bool Perform()
        {
            // SettingViewModel must be set by the subclass before Perform runs, since it is read
            // here.
            var fileNameError = Mvx.Resolve<INameValidationService>().ValidateFileName(SettingViewModel.FileSaveSettingViewModel.FileName);
            if (fileNameError != FileNameError.None)
            {
                new ErrorDialogManager().ShowError(Mvx.Resolve<IErrorMessageService>().GetErrorInfo(fileNameError, null));
                return false;
            }
            // Hook for subclasses; the base always agrees.
            if (!ConfirmBeforePerform())
            {
                return false;
            }
            var setting = SettingViewModel.CreateFileActionSetting();
            SettingContainer.FileActionSetting = setting;
            // Remembered before the job runs, so the setting is kept even when the job then fails.
            RememberSetting(setting);
            try
            {
                // The job id comes from the ScanAction, the job data from CreateJobData and the
                // pages from ScannedData; the context supplies a temporary work folder.
                JobExecutor.Create(WorkflowJobHelper.GetJobId(ScanAction)).Execute(CreateJobData(setting), ScannedData.Pages, new ActionJobContext());
                return true;
            }
            catch (JobFailedException e)
            {
                // Only JobFailedException is turned into an error dialog here, built from its
                // code, the current device and this action.
                new ErrorDialogManager().ShowError(WorkflowExecutor.GetErrorInfo(e.ErrorCode, ApplicationService.Instance.CurrentDevice, ScanAction));
                return false;
            }
        }

        /// <summary> 選んだ設定を選択中のデバイスの記録に、この動作の設定として保存する (次に開いたときの設定) </summary>
        private static void RememberSetting(FileActionSetting setting)
        {
            var deviceManager = ApplicationService.Instance.DeviceManager;
            var context = deviceManager?.CurrentDevice;
            // No device selected means nothing is stored.
            if (context == null)
            {
                return;
            }
            // One setting per action type: the old entry of the same type is dropped and the new
            // one appended, so [SAVE, SEND] plus a new SEND becomes [SAVE, new SEND].
            var others = context.ScanActionSetting?.FileActionSettingsList.Where(s => s.FileActionType != setting.FileActionType) ?? Enumerable.Empty<FileActionSetting>();
            context.ScanActionSetting = ScanActionSetting.CreateBuilder().AddRangeFileActionSettings(others).AddFileActionSettings(setting).Build();
            deviceManager.UpdateDeviceContextAsync(context).Wait();
        }

        /// <summary> 動作を行う前に確かめる (行うなら true) </summary>
        protected virtual bool ConfirmBeforePerform()
        {
            return true;
        }

        /// <summary> 動作の実行に渡すもの (動作の設定) </summary>
        protected virtual ByteString CreateJobData(FileActionSetting setting)
        {
            // Default job data is the setting serialised as protobuf bytes; subclasses may send
            // something else.
            return setting.ToByteString();
        }

        /// <summary> ワークフローの外で動作を行うときの、作業のフォルダ (ページの進み具合は知らせない) </summary>
        private class ActionJobContext : IJobContext
        {
            /// <summary>
            /// Resolves to the system temp folder plus workflowcache/scanaction on every read.
            /// </summary>
            public string WorkDirectory => Path.Combine(Path.GetTempPath(), "workflowcache", "scanaction");

            /// <summary>
            /// Left empty, so per-page completion is not reported anywhere.
            /// </summary>
            public void PageDone(IList<string> pages)
            {
            }
        }
    }
}
