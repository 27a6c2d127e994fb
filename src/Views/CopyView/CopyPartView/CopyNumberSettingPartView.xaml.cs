/*
 * Code-behind for the copy count setting part. It only loads the XAML, and all of its content and
 * bindings are declared in the markup.
 */
using System.Windows.Controls;
using System.Windows.Markup;

namespace Elravo.UI.Wpf.Views.CopyView.CopyPartView
{
    /// <summary>
    ///  CopyNumberSettingPartViewクラス
    /// </summary>
    public partial class CopyNumberSettingPartView : UserControl, IComponentConnector
    {
        /// <summary>
        ///  コピー部数設定パートViewクラスのコンストラクター
        /// </summary>
        public CopyNumberSettingPartView()
        {
            InitializeComponent();
        }
    }
}
