/*
 * First step of creating a workflow from a chosen template. Init stores the template, fills in the
 * device's scan capability if it is unknown, and starts from the default scan and save settings.
 * Next builds a scan-type workflow from one scan job and one save job and passes it to the
 * save-workflow page.
 */
using Elravo.Common.Descriptor.Workflow;
using Elravo.UI.Core.DisplayObjects;
using Elravo.UI.Core.Services;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;

namespace Elravo.UI.Core.ViewModels.WorkflowHandling
{
    /// <summary>
    /// ワークフローを作る画面: 選んだひな形(スキャン)で、選択中のデバイスの既定のスキャンと保存の設定から始める。次は名前を付けて保存する画面
    /// </summary>
    public class CreateWorkflowViewModel : WorkflowEditPageViewModelBase
    {
        public CreateWorkflowViewModel(INavigationService navigationService)
            : base(navigationService)
        {
        }

        protected override WorkflowMode Mode => WorkflowMode.Create;

        /// <summary> ひな形の機能 </summary>
        public Function Template { get; private set; }

        /// <summary> 次へ: スキャンと保存のジョブのワークフローを、名前を付けて保存する画面へ </summary>
        public IMvxCommand NextCommand => new MvxCommand(() =>
        {
            // Passing null to CreateScanJob makes a new scan job, which takes the current device's
            // info.
            NavigationService.MoveTo(Pages.SAVE_WORKFLOW,
                WorkflowManager.CreatePartialWorkflow(Workflow.Types.WorkflowType.Scan, CreateScanJob(null), null, CreateSaveJob(), null, null, null, null));
        });

        public void Init(Function template)
        {
            Template = template;
            Context?.FillScanCapabilityIfUnknown();
            // With no current device, ScanParam stays unset and only the save setting gets
            // defaults.
            if (Context != null)
            {
                ScanParam = Mvx.Resolve<IDefaultSettingService>().GetDefaultScanSettings(Context.DeviceInfoCapability, Mvx.Resolve<ILocalizeService>(),
                    Context.ScanCapability, PresetSettingType.None, ScanMode.Workflow);
            }
            FillDefaultSaveSetting();
        }
    }
}
