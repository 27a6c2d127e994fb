using MvvmCross.Core.ViewModels;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// ScanAfter 画面
    /// </summary>
    public class ScanAfterViewModel : MvxViewModel
    {
    }
}
