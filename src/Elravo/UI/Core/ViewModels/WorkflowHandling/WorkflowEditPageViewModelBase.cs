/*
 * Shared base for the workflow create and edit pages. It keeps the current device, the scan
 * parameters and a save setting container, and turns them into serialized scan and save jobs for
 * the subclasses. Start builds the scan setting view model. The save setting dialog writes back
 * into the same container. Subclasses supply the mode and fill ScanParam and the save setting in
 * their Init.
 */
using System.Collections.Generic;
using System.Linq;
using Elravo.Common.Descriptor.Application;
using Elravo.Common.Descriptor.BaseFunc;
using Elravo.Common.Descriptor.Workflow;
using Elravo.UI.Core.DisplayObjects;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ValueObjects;
using Elravo.UI.Core.ValueObjects.WorkflowHandling;
using Elravo.UI.Core.ViewModels.FileActionSettingViewModel;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;

namespace Elravo.UI.Core.ViewModels.WorkflowHandling
{
    /// <summary>
    /// ワークフローを作る画面と編集する画面の共通部分: 選択中のデバイスのスキャンの設定と、スキャンしたものの保存の設定
    /// </summary>
    public abstract class WorkflowEditPageViewModelBase : MvxViewModel, WorkflowSettingViewModel.IWorkflowSettingViewModelListener,
        IWorkflowFileActionSettingDialogListener, IMessageDialogListener
    {
        /// <summary>
        /// The property initializers run during construction, so Context captures the device that
        /// is current at that moment (null when there is no device manager or device), and the save
        /// setting starts as the default save action.
        /// </summary>
        protected WorkflowEditPageViewModelBase(INavigationService navigationService)
        {
            NavigationService = navigationService;
        }

        protected INavigationService NavigationService { get; }

        /// <summary> 作るか編集するか </summary>
        protected abstract WorkflowMode Mode { get; }

        /// <summary> ワークフローのデバイス(選択中のデバイスの記録) </summary>
        protected DeviceContext Context { get; } = ApplicationService.Instance.DeviceManager?.CurrentDevice;

        /// <summary> スキャンの設定 </summary>
        public WorkflowSettingViewModel WorkflowSettingViewModel { get; private set; }

        /// <summary> ワークフローのスキャンの設定 (スキャンの設定のダイアログで変える) </summary>
        public ScanParam ScanParam { get; set; }

        /// <summary> スキャンしたものの保存の設定 </summary>
        public FileActionSettingContainer SettingContainer { get; } = FileActionSettingContainer.CreateDefaultScanActionSetting(FileActionSetting.Types.FileActionType.SAVE);

        /// <summary> スキャンの設定のボタンの名前 </summary>
        public string ScanSettingTitle => Mvx.Resolve<IDisplayNameService>().GetWorkflowActionButtonName(WorkflowActionType.Advanced);

        /// <summary> スキャンの設定のダイアログ </summary>
        public IMvxCommand ScanSettingCommand => new MvxCommand(() => Mvx.Resolve<IWorkflowSettingDialogService>().Show(Context?.DeviceInfoCapability.IsHighEndModel ?? false));

        /// <summary> 保存の設定のダイアログ </summary>
        public IMvxCommand SaveSettingCommand => new MvxCommand(() =>
            Mvx.Resolve<IWorkflowFileActionSettingDialogService>().Show(this, SettingContainer, Context?.ScanCapability ?? ScanCapability.DefaultInstance, Mode, ScanMode.Workflow));

        /// <summary> やめる: 確かめてからワークフローの一覧へ戻る </summary>
        public IMvxCommand CancelCommand => new MvxCommand(() =>
        {
            var confirm = Mvx.Resolve<IErrorMessageService>().GetWorkflowConfirmDialogErrorInfo(Mode, Mvx.Resolve<IDisplayStringService>());
            // Only the OK button carries an action, which returns to the workflow list. The other
            // button just closes the dialog through MessageDialogButtonSelected.
            Mvx.Resolve<IMessageDialogService>().Show(this, MessageDialogType.QUESTION, confirm.Title, confirm.Message, new List<MessageDialogButton>
            {
                new MessageDialogButton { Title = confirm.OkButtonTitle, PressedAction = BackToWorkflowList },
                new MessageDialogButton { Title = confirm.CancelButtonTitle },
            });
        });

        /// <summary> 画面を出した: スキャンの設定の画面を作る </summary>
        public override void Start()
        {
            var workflowSettingDialogService = Mvx.Resolve<IWorkflowSettingDialogService>();
            // The service creates and keeps the view model, and the next line reads it back, so
            // these two calls must stay in this order.
            workflowSettingDialogService.CreateWorkflowViewModel(Context?.DeviceInfoCapability.IsHighEndModel ?? false, ScanMode.Workflow, this);
            WorkflowSettingViewModel = workflowSettingDialogService.WorkflowSettingViewModel;
        }

        public void MessageDialogButtonSelected(IMessageDialogService dialogService, MessageDialogButton button)
        {
            // Dismissing first means that navigation from the button's action runs after the
            // dialog is gone; a button with no action only closes it.
            dialogService.Dismiss();
            button.PressedAction?.Invoke();
        }

        /// <summary> スキャンのジョブ: ワークフローのスキャンの設定で、ジョブのデバイス(なければ選択中のデバイス)でスキャンする </summary>
        protected SerializedJob CreateScanJob(ScanJobParam scanJob)
        {
            var job = ScanJobParam.CreateBuilder(scanJob).SetScanParam(ScanParam);
            // A null scanJob, or one without device info, takes the current device's info. This
            // reads Context, so a new scan job needs a current device.
            if (scanJob?.HasDeviceInfo != true)
            {
                job.SetDeviceInfo(Context.DeviceInfoCapability);
            }
            // Scan parameters go into the job data under the fixed scan job id, which is the id
            // the edit page matches when it replaces scan jobs.
            return SerializedJob.CreateBuilder().SetJobId(WorkflowJobHelper.ScanJobId).SetJobData(job.Build().ToByteString()).Build();
        }

        /// <summary> 保存のジョブ: 保存の設定で(保存先のフォルダがなければ作って)保存する </summary>
        protected SerializedJob CreateSaveJob()
        {
            // Uses whatever setting the container holds at call time, so Init or the save dialog
            // must fill it first.
            var saveJob = SaveFileToLocalJobParam.CreateBuilder().SetFileActionSetting(SettingContainer.FileActionSetting).SetAutoCreateDirectory(true).Build();
            return SerializedJob.CreateBuilder().SetJobId(WorkflowJobHelper.GetJobId(ScanAction.SaveFileToLocal)).SetJobData(saveJob.ToByteString()).Build();
        }

        /// <summary> 保存の設定を既定の保存先とファイル名で満たす </summary>
        protected void FillDefaultSaveSetting()
        {
            // A temporary save setting view model, given the available scan file types, builds the
            // default setting, which replaces the container's setting.
            SettingContainer.FileActionSetting = new SaveActionSettingViewModel(SettingContainer, Mvx.Resolve<IScanFileTypeService>().GetScanFileTypeList(), null, ScanMode.Workflow)
                .CreateFileActionSetting();
        }

        /// <summary> 設定画面のワークフローの一覧へ </summary>
        protected void BackToWorkflowList()
        {
            // Used by both the confirmed cancel and the edit page's save.
            NavigationService.MoveTo(Pages.INFORMATION, InformationCategory.Workflow);
        }
    }
}
