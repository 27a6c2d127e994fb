/*
 * The mark drawn on a workflow icon: none, push workflow, or push workflow unsupported.
 */
namespace Elravo.UI.Core.ValueObjects.WorkflowHandling
{
    /// <summary>
    /// ワークフローのアイコンの印
    /// </summary>
    public enum WorkflowIconMarkType
    {
        None,
        Pushworkflow,
        PushworkflowUnsupported,
    }
}
