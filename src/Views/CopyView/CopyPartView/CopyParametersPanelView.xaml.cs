/*
 * Code-behind for the copy parameters panel. Its constructor only loads the XAML, and everything
 * else comes from the markup.
 */
using System.Windows.Controls;
using System.Windows.Markup;

namespace Elravo.UI.Wpf.Views.CopyView.CopyPartView
{
    /// <summary>
    ///  CopyParametersPanelViewクラス
    /// </summary>
    public partial class CopyParametersPanelView : UserControl, IComponentConnector
    {
        /// <summary>
        ///  CopyParametersPanelViewクラスのコンストラクター
        /// </summary>
        public CopyParametersPanelView()
        {
            InitializeComponent();
        }
    }
}
