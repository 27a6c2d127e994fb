/*
 * Code-behind for a user control whose only logic is building its XAML-declared content in the
 * constructor.
 */
using System.Windows;
using System.Windows.Controls;
using Elravo.UI.Wpf.Views.Helper;

namespace Elravo.UI.Wpf.Views.OptionSettingDialog
{
    /// <summary>
    /// PDFAOptionSettingView
    /// </summary>
    public partial class PDFAOptionSettingView : UserControl
    {

        /// <summary> コンストラクター </summary>
        public PDFAOptionSettingView()
        {
            InitializeComponent();
        }


    }
}
