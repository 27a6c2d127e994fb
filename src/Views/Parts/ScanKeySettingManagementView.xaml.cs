/*
 * Code-behind for a scan key setting management control; its constructor only loads the XAML
 * layout, and no other logic is defined here.
 */
using System.Windows.Controls;

namespace Elravo.UI.Wpf.Views.Parts
{
    /// <summary>
    /// ScanKeySettingManagementView.xaml の相互作用ロジック
    /// </summary>
    public partial class ScanKeySettingManagementView : UserControl
    {
        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ScanKeySettingManagementView()
        {
            InitializeComponent();
        }

        #endregion
    }
}
