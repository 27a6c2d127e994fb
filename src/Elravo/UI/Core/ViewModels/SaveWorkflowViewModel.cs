using MvvmCross.Core.ViewModels;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// SaveWorkflow 画面
    /// </summary>
    public class SaveWorkflowViewModel : MvxViewModel
    {
    }
}
