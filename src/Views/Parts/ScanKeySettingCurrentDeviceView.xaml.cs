/*
 * Code-behind for a scan key setting control for the current device; its constructor only loads
 * the XAML layout, and no other logic is defined here.
 */
using System.Windows.Controls;

namespace Elravo.UI.Wpf.Views.Parts
{
    /// <summary>
    /// ScanKeySettingCurrentDeviceView.xaml の相互作用ロジック
    /// </summary>
    public partial class ScanKeySettingCurrentDeviceView : UserControl
    {
        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ScanKeySettingCurrentDeviceView()
        {
            InitializeComponent();
        }

        #endregion
    }
}
