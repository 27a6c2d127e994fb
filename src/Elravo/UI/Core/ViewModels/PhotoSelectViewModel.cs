using MvvmCross.Core.ViewModels;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// PhotoSelect 画面
    /// </summary>
    public class PhotoSelectViewModel : MvxViewModel
    {
    }
}
