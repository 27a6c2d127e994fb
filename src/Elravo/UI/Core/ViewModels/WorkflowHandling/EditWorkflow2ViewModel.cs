using MvvmCross.Core.ViewModels;

namespace Elravo.UI.Core.ViewModels.WorkflowHandling
{
    /// <summary>
    /// EditWorkflow2 画面
    /// </summary>
    public class EditWorkflow2ViewModel : MvxViewModel
    {
    }
}
