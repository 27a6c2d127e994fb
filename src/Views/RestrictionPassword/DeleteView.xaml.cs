/*
 * Window code-behind without logic; all content and bindings come from the XAML
 * InitializeComponent loads.
 */
using MahApps.Metro.Controls;

namespace Elravo.UI.Wpf.Views.RestrictionPassword
{
    /// <summary>
    /// 管理者パスワードのダイアログ (RestrictionPasswordService が開く)
    /// </summary>
    public partial class DeleteView : MetroWindow
    {
        public DeleteView()
        {
            InitializeComponent();
        }
    }
}
