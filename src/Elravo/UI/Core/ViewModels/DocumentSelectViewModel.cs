using MvvmCross.Core.ViewModels;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// DocumentSelect 画面
    /// </summary>
    public class DocumentSelectViewModel : MvxViewModel
    {
    }
}
