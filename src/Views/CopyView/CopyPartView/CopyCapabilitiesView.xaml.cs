/*
 * Code-behind for a copy capabilities user control. It only loads its XAML, and all content and
 * bindings come from the markup.
 */
using System.Windows.Controls;
using System.Windows.Markup;

namespace Elravo.UI.Wpf.Views.CopyView.CopyPartView
{
    /// <summary>
    /// CopyCapabilitiesViewクラス
    /// </summary>
    public partial class CopyCapabilitiesView : UserControl, IComponentConnector
    {
        /// <summary>
        /// コピーcapabilitiesViewクラスのコンストラクター
        /// </summary>
        public CopyCapabilitiesView()
        {
            InitializeComponent();
        }
    }
}
