/*
 * Code-behind for the copy scale setting part. It only loads its XAML, and the layout and bindings
 * are defined in the markup.
 */
using System.Windows.Controls;
using System.Windows.Markup;

namespace Elravo.UI.Wpf.Views.CopyView.CopyPartView
{
    /// <summary>
    /// CopyScaleSettingPartViewクラス
    /// </summary>
    public partial class CopyScaleSettingPartView : UserControl, IComponentConnector
    {
        /// <summary>
        /// CopyScaleSettingPartViewクラスのコンストラクター
        /// </summary>
        public CopyScaleSettingPartView()
        {
            InitializeComponent();
        }
    }
}
