/*
 * Backs the settings page's workflow list. On construction it reads admin-policy flags and loads
 * the current device's workflows into display rows. Its commands open the template dialog, the
 * edit or run page, the export dialog or the guidance dialog. Create and edit are gated by the
 * administrator's modify-restriction check, while run, export and guide are not. The list is built
 * once in the constructor, so it does not follow later device or workflow changes.
 */
using System.Collections.Generic;
using System.Linq;
using Elravo.UI.Core.DisplayObjects;
using Elravo.UI.Core.Services;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// 設定画面のワークフローの一覧: 選択中のデバイスのワークフローと、作る、編集する、実行する、エクスポートする、案内
    /// </summary>
    public class WorkflowManagementViewModel : MvxViewModel, ISelectWorkflowTemplateDialogListener, IWorkflowGuidanceDialogListener
    {
        public WorkflowManagementViewModel()
        {
            var changeDefaultService = Mvx.Resolve<IChangeDefaultService>();
            // Read once here; the property has a setter, but changing it later does not reload the
            // list.
            IsWorkflowAdminMode = changeDefaultService.IsWorkflowAdmin();
            ShouldShowCreateButton = !changeDefaultService.ShouldHideCreateWorkflowButton();
            var deviceInfo = ApplicationService.Instance.CurrentDevice;
            // With no current device the list is empty rather than null, so bindings and
            // ExportCommand still receive a list.
            Workflows = deviceInfo == null ? new List<WorkflowDisplayObject>()
                : WorkflowManager.GetWorkflowList(deviceInfo, Mvx.Resolve<ISettingStoreToXMLService>(), Mvx.Resolve<ISettingStoreService>())
                    .Select(workflow => new WorkflowDisplayObject(workflow)).ToList();
        }

        /// <summary> 管理者がワークフローを決めている (一覧は選べない) </summary>
        public bool IsWorkflowAdminMode { get; set; }

        /// <summary> 作るボタンを出すか </summary>
        public bool ShouldShowCreateButton { get; }

        /// <summary> 選択中のデバイスのワークフロー </summary>
        public IList<WorkflowDisplayObject> Workflows { get; }

        /// <summary> 作る: ひな形を選ぶダイアログ </summary>
        public IMvxCommand CreateCommand => new MvxCommand(() =>
        {
            // CanModify is asked about the workflow-modify restriction; when it refuses, the
            // command does nothing.
            if (Information.AdministratorSettingViewModel.CanModify(setting => setting.IsRestrictWorkflowModify))
            {
                Mvx.Resolve<ISelectWorkflowTemplateDialogService>().Show(this);
            }
        });

        /// <summary> 編集する画面へ </summary>
        public IMvxCommand EditCommand => new MvxCommand<WorkflowDisplayObject>(row =>
        {
            if (Information.AdministratorSettingViewModel.CanModify(setting => setting.IsRestrictWorkflowModify))
            {
                // The selected row is handed to the edit page as its navigation parameter.
                Mvx.Resolve<INavigationService>().MoveTo(Pages.EDIT_WORKFLOW_IN_WORKFLOW_LIST, row);
            }
        });

        /// <summary> 実行する画面へ </summary>
        public IMvxCommand RunCommand => new MvxCommand<WorkflowDisplayObject>(row => Mvx.Resolve<INavigationService>().MoveTo(Pages.RUN_WORKFLOW, row));

        /// <summary> エクスポートするダイアログ </summary>
        public IMvxCommand ExportCommand => new MvxCommand(() => Mvx.Resolve<IExportWorkflowSettingDialogService>().Show(Workflows));

        /// <summary> ワークフローの案内 </summary>
        public IMvxCommand GuideCommand => new MvxCommand(() => Mvx.Resolve<IWorkflowGuidanceDialogService>().Show(this, true, ShouldShowCreateButton));
    }
}
