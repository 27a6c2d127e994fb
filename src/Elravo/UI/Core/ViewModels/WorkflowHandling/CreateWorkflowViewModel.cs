using MvvmCross.Core.ViewModels;

namespace Elravo.UI.Core.ViewModels.WorkflowHandling
{
    /// <summary>
    /// CreateWorkflow 画面
    /// </summary>
    public class CreateWorkflowViewModel : MvxViewModel
    {
    }
}
