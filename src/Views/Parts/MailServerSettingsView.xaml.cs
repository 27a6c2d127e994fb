/*
 * Code-behind for a mail server settings control whose constructor only loads the XAML layout,
 * with no further logic here.
 */
using System.Windows.Controls;

namespace Elravo.UI.Wpf.Views.Parts
{
    /// <summary>
    /// MailServerSettingsView.xaml の相互作用ロジック
    /// </summary>
    public partial class MailServerSettingsView : UserControl
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public MailServerSettingsView()
        {
            InitializeComponent();
        }
    }
}
