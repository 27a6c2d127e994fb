using MvvmCross.Core.ViewModels;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// Copy 画面
    /// </summary>
    public class CopyViewModel : MvxViewModel
    {
    }
}
