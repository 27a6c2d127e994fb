/*
 * Code-behind for the copy screen, an MvvmCross WPF view. Its constructor only loads the XAML
 * markup.
 */
using System.Windows.Markup;

namespace Elravo.UI.Wpf.Views.CopyView
{
    /// <summary>
    ///  CopyViewクラス
    /// </summary>
    public partial class CopyView : MvvmCross.Wpf.Views.MvxWpfView, IComponentConnector
    {
        /// <summary>
        /// コピーViewクラスのコンストラクター
        /// </summary>
        public CopyView()
        {
            InitializeComponent();
        }
    }
}
