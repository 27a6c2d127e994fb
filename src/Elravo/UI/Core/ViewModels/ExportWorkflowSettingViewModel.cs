/*
 * Dialog for exporting selected workflows. ExportCommand asks for a folder, then converts each
 * selected workflow for export and writes it to a .wf file named after it, numbering repeated
 * names. The first write that fails with an I/O or access error shows a save error and stops.
 * Files written before the failure remain, and the dialog stays open. After all writes succeed the
 * dialog closes.
 */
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
            // ToList snapshots the items, while selection is read from each item's IsSelected when
            // the export runs.
            ExportWorkflows = exportWorkflows.ToList();
        }

        /// <summary> エクスポートできるワークフロー </summary>
        public IReadOnlyList<WorkflowDisplayObject> ExportWorkflows { get; }

        /// <summary>
        /// 選んだワークフローを、選んだフォルダに、エクスポート用にしてワークフローのファイル(名前.wf。同じ名前が続けば 名前(1).wf)で書き出す。書けなければその知らせ
        /// </summary>
        public IMvxCommand ExportCommand => new MvxCommand(() =>
        {
            var folder = Mvx.Resolve<IExternalFileOpenService>().GetSelectDirectory(string.Empty);
            // A cancelled or failed folder choice ends the command with nothing written and the
            // dialog still open.
            if (folder.Error != FileSystemError.None || folder.Value == null)
            {
                return;
            }
            var fileService = Mvx.Resolve<IFileService>();
            var importExportService = Mvx.Resolve<IWorkflowImportExportService>();
            // Tracks paths written in this run, ignoring case; files already in the folder are not
            // considered and get overwritten.
            var written = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (var workflow in ExportWorkflows.Where(w => w.IsSelected))
            {
                var exported = importExportService.UpdateExportWorkflow(workflow.Workflow, workflow.Workflow.IsPushWorkflowForImport);
                // 同じ名前のワークフローは、先に書いたファイルを残して 名前(1).wf のように書く
                var path = Path.Combine(folder.Value.Path, workflow.Name + ".wf");
                // Add returns false for a path already used, so n counts up until an unused name
                // is found. Example: three workflows named Scan give Scan.wf, Scan(1).wf and
                // Scan(2).wf.
                for (var n = 1; !written.Add(path); n++)
                {
                    path = Path.Combine(folder.Value.Path, $"{workflow.Name}({n}).wf");
                }
                try
                {
                    using (var stream = fileService.GetFileStream(path, FileOpenMode.CreateOrOverwrite))
                    {
                        exported.WriteTo(stream);
                    }
                }
                catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
                {
                    // UnauthorizedAccessException is reported as AccessDenied and IOException as
                    // FileSystemError.IOException; any other exception is not caught here.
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
