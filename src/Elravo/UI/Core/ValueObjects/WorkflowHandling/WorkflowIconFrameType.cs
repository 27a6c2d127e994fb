/*
 * Two frame styles for a workflow icon: normal or shortcut.
 */
namespace Elravo.UI.Core.ValueObjects.WorkflowHandling
{
    /// <summary>
    /// ワークフローのアイコンの枠
    /// </summary>
    public enum WorkflowIconFrameType
    {
        Normal,
        Shortcut,
    }
}
