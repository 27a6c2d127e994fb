/*
 * Code-behind for a MahApps Metro window. After the window loads, it turns off the content
 * transition of its first MetroContentControl descendant and then passes itself to
 * FileActionDialogHeightUtils.SetWindowHeight.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Elravo.UI.Core.ViewModels.AdvancedScanSettingDialog;
using Elravo.UI.Wpf.Views.Helper;
using MahApps.Metro.Controls;
using Elravo.UI.Wpf.Utils;

namespace Elravo.UI.Wpf.Views.AdvancedScanSettingDialog.OptionDialog
{
    /// <summary>
    /// AdvancedScanOptionSettingDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class AdvancedScanOptionSettingDialog : MetroWindow
    {
        /// <summary>
        /// 初期化
        /// </summary>
        public AdvancedScanOptionSettingDialog()
        {
            InitializeComponent();

            // The work waits for Loaded, when the window's descendants can be searched.
            this.Loaded += (s, e) =>
            {
                var metroContentControl = this.Descendants<MetroContentControl>().FirstOrDefault();
                // If no MetroContentControl is found, the transition is left as is, but the height
                // is still set.
                if (metroContentControl != null)
                {
                    metroContentControl.TransitionsEnabled = false;
                }

                FileActionDialogHeightUtils.SetWindowHeight(this);
            };
        }
    }
}
