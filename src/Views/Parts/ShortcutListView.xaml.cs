/*
 * Code-behind for the shortcut list; it only loads its XAML markup in the constructor.
 */
using System.Windows.Controls;

namespace Elravo.UI.Wpf.Views.Parts
{
    /// <summary>
    /// ShortcutListView.xaml の相互作用ロジック
    /// </summary>
    public partial class ShortcutListView
    {
        public ShortcutListView()
        {
            InitializeComponent();
        }
    }
}
