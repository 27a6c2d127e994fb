/*
 * Code-behind for a user control that only loads its XAML-defined content and adds no event
 * handling or properties of its own.
 */
using System.Windows.Controls;
using Elravo.UI.Core.DisplayObjects;
using Elravo.UI.Wpf.Views.Helper;

namespace Elravo.UI.Wpf.Views.Parts
{
    /// <summary>
    /// Interaction logic for ScankeysettingotherdeviceView.xaml
    /// </summary>
    public partial class ScanKeySettingOtherDeviceView : UserControl
    {
        public ScanKeySettingOtherDeviceView()
        {
            InitializeComponent();
        }
    }
}
