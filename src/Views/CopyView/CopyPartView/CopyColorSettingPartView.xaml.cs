/*
 * Code-behind for the copy color setting part. The constructor only loads the XAML, and the layout
 * and bindings live in the markup.
 */
using System.Windows.Controls;
using System.Windows.Markup;

namespace Elravo.UI.Wpf.Views.CopyView.CopyPartView
{
    /// <summary>
    ///  CopyColorSettingPartViewクラス
    /// </summary>
    public partial class CopyColorSettingPartView : UserControl, IComponentConnector
    {
        /// <summary>
        ///  コピーカラー設定パートViewクラスのコンストラクター
        /// </summary>
        public CopyColorSettingPartView()
        {
            InitializeComponent();
        }
    }
}
