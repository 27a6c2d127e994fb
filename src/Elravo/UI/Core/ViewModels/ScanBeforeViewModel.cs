using MvvmCross.Core.ViewModels;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// ScanBefore 画面
    /// </summary>
    public class ScanBeforeViewModel : MvxViewModel
    {
    }
}
