using MvvmCross.Core.ViewModels;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// Top 画面
    /// </summary>
    public class TopViewModel : MvxViewModel
    {
    }
}
