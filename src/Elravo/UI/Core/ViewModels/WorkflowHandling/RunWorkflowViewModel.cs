using MvvmCross.Core.ViewModels;

namespace Elravo.UI.Core.ViewModels.WorkflowHandling
{
    /// <summary>
    /// RunWorkflow 画面
    /// </summary>
    public class RunWorkflowViewModel : MvxViewModel
    {
    }
}
