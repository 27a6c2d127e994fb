using Elravo.Common.Descriptor.Workflow;

namespace Elravo.UI.Core.DisplayObjects
{
    /// <summary>
    /// ワークフローの表示情報
    /// </summary>
    public class WorkflowDisplayObject
    {
        public WorkflowDisplayObject(Workflow workflow)
        {
            Workflow = workflow;
        }

        public Workflow Workflow { get; }

        /// <summary> ワークフローの名前 </summary>
        public string Name => Workflow.Description?.Name;

        /// <summary> 一覧で選んでいる (エクスポートするもの) </summary>
        public bool IsSelected { get; set; }
    }
}
