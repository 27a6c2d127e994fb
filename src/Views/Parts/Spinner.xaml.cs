/*
 * Code-behind for the spinner control; it only loads its XAML markup in the constructor.
 */
using System.Windows.Controls;

namespace Elravo.UI.Wpf.Views.Parts
{
    /// <summary>
    /// Spinner.xaml の相互作用ロジック
    /// </summary>
    public partial class Spinner : UserControl
    {
        public Spinner()
        {
            InitializeComponent();
        }
    }
}
