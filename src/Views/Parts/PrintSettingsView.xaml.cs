/*
 * Code-behind for the print settings control: it loads the XAML layout and hands each combo box
 * PreviewKeyDown event wired to its handler on to the shared AccessibilityHandler, unchanged.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MvvmCross.Platform;
using Elravo.UI.Wpf.Views.Helper;

namespace Elravo.UI.Wpf.Views.Parts
{
    /// <summary>
    /// PrintSettingsView.xaml の相互作用ロジック
    /// </summary>
    public partial class PrintSettingsView : UserControl
    {
        public PrintSettingsView()
        {
            InitializeComponent();
        }

        private void ComboBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            AccessibilityHandler.OnComboBoxPreviewKeyDown(sender, e);
        }

    }
}
