/*
 * Code-behind for the USB device search results; it only loads its XAML markup in the constructor.
 */
using System.Windows.Controls;

namespace Elravo.UI.Wpf.Views.Parts
{
    /// <summary>
    /// UsbDeviceSearchResultView.xaml の相互作用ロジック
    /// </summary>
    public partial class UsbDeviceSearchResultView : UserControl
    {
        public UsbDeviceSearchResultView()
        {
            InitializeComponent();
        }
    }
}
