/*
 * Reports a workflow import as a state, the imported workflow and the source file. Results are
 * built only through the two factories, because the constructor is private.
 */
using Elravo.Common.Descriptor.Workflow;
using Elravo.UI.Core.Services;

namespace Elravo.UI.Core.ValueObjects
{
    /// <summary>
    /// ワークフローのインポートの結果
    /// </summary>
    public enum ImportWorkflowState
    {
        Success,
        CantImport,
    }

    /// <summary>
    /// ワークフローのインポートの結果と、インポートしたワークフロー
    /// </summary>
    public class ImportWorkflowResult
    {
        private ImportWorkflowResult(ImportWorkflowState state, Workflow workflow, IFile file)
        {
            State = state;
            Workflow = workflow;
            File = file;
        }

        public ImportWorkflowState State { get; }

        /// <summary> インポートするワークフロー(失敗したら null) </summary>
        public Workflow Workflow { get; }

        /// <summary> インポートしたファイル </summary>
        public IFile File { get; }

        /// <summary>
        /// Success carries both the workflow and its file.
        /// </summary>
        public static ImportWorkflowResult SuccessResult(Workflow workflow, IFile file) => new ImportWorkflowResult(ImportWorkflowState.Success, workflow, file);

        /// <summary>
        /// A failure keeps the file but always sets Workflow to null, so callers check State before
        /// reading Workflow.
        /// </summary>
        public static ImportWorkflowResult FailureResult(ImportWorkflowState state, IFile file) => new ImportWorkflowResult(state, null, file);
    }
}
