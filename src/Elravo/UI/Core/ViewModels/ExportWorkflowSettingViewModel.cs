using System;
using System.Collections.Generic;
using System.IO;
using MvvmCross.Platform;
using System.Linq;
using Elravo.UI.Core.DisplayObjects;
using Elravo.UI.Core.Services;
using MvvmCross.Core.ViewModels;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// エクスポートするワークフローを選ぶダイアログ
    /// </summary>
    public class ExportWorkflowSettingViewModel : MvxViewModel
    {
        private readonly IExportWorkflowSettingDialogService service;

        public ExportWorkflowSettingViewModel(IExportWorkflowSettingDialogService service, IEnumerable<WorkflowDisplayObject> exportWorkflows)
        {
            this.service = service;
            ExportWorkflows = exportWorkflows.ToList();
        }

        /// <summary> エクスポートできるワークフロー </summary>
        public IReadOnlyList<WorkflowDisplayObject> ExportWorkflows { get; }

        /// <summary>
        /// 選んだワークフローを、選んだフォルダに、エクスポート用にしてワークフローのファイル(名前.wf)で書き出す。書けなければその知らせ
        /// </summary>
        public IMvxCommand ExportCommand => new MvxCommand(() =>
        {
            var folder = Mvx.Resolve<IExternalFileOpenService>().GetSelectDirectory(string.Empty);
            if (folder.Error != FileSystemError.None || folder.Value == null)
            {
                return;
            }
            var fileService = Mvx.Resolve<IFileService>();
            var importExportService = Mvx.Resolve<IWorkflowImportExportService>();
            foreach (var workflow in ExportWorkflows.Where(w => w.IsSelected))
            {
                var exported = importExportService.UpdateExportWorkflow(workflow.Workflow, workflow.Workflow.IsPushWorkflowForImport);
                try
                {
                    using (var stream = fileService.GetFileStream(Path.Combine(folder.Value.Path, workflow.Name + ".wf"), FileOpenMode.CreateOrOverwrite))
                    {
                        exported.WriteTo(stream);
                    }
                }
                catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
                {
                    new ErrorDialogManager().ShowError(Mvx.Resolve<IErrorMessageService>().GetSaveExportFileErrorInfo(e is UnauthorizedAccessException ? FileSystemError.AccessDenied : FileSystemError.IOException));
                    return;
                }
            }
            service.Dismiss();
        });

        /// <summary> 閉じる </summary>
        public IMvxCommand CloseCommand => new MvxCommand(() => service.Dismiss());
    }
}
