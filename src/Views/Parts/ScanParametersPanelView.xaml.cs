/*
 * Code-behind for the scan parameters panel: it loads its XAML layout and passes combo box
 * PreviewKeyDown events wired to its handler straight through to the shared AccessibilityHandler,
 * with no logic of its own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MvvmCross.Platform;
using Elravo.UI.Wpf.Views.Helper;

namespace Elravo.UI.Wpf.Views.Parts
{
    /// <summary>
    /// ScanParametersPanelView.xaml の相互作用ロジック
    /// </summary>
    public partial class ScanParametersPanelView : UserControl
    {
        public ScanParametersPanelView()
        {
            InitializeComponent();
        }

        private void ComboBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            AccessibilityHandler.OnComboBoxPreviewKeyDown(sender, e);
        }
    }
}
