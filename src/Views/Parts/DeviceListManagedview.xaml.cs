/*
 * Code-behind for the device list view; the constructor only loads the layout declared in the
 * matching XAML, where all content lives.
 */
using System.Windows;
using System.Windows.Controls;

namespace Elravo.UI.Wpf.Views.Parts
{
    /// <summary>
    /// DeviceListManagedView.xaml の相互作用ロジック
    /// </summary>
    public partial class DeviceListManagedView : UserControl
    {
        /// <summary> コンストラクタ </summary>
        public DeviceListManagedView()
        {
            this.InitializeComponent();
        }
    }
}
