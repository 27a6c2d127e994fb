/*
 * Code-behind for the current-directory display part; it only loads the layout declared in XAML.
 */
using System.Windows.Controls;

namespace Elravo.UI.Wpf.Views.Parts
{
    /// <summary> カレントディレクトリ表示部 </summary>
    public partial class CurrentDirectoryDisplayView : UserControl
    {
        /// <summary> コンストラクタ </summary>
        public CurrentDirectoryDisplayView()
        {
            this.InitializeComponent();
        }
    }
}
