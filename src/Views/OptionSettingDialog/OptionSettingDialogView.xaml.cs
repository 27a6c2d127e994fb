/*
 * Code-behind for the option setting dialog. After XAML initialization it waits for Loaded, then
 * switches off transitions on the first MetroContentControl found among the window's descendants.
 */
using System.Linq;
using System.Windows;
using MahApps.Metro.Controls;
using Elravo.UI.Wpf.Views.Helper;

namespace Elravo.UI.Wpf.Views.OptionSettingDialog
{
    /// <summary>
    /// OptionSettingDialogView
    /// </summary>
    public partial class OptionSettingDialogView
    {
        /// <summary> コンストラクター </summary>
        public OptionSettingDialogView()
        {
            this.InitializeComponent();

            this.Loaded += ( s, e ) =>
            {
                var firstContentControl = this.Descendants<MetroContentControl>().FirstOrDefault();
                // A window without such a control is left unchanged rather than failing.
                if( firstContentControl != null )
                {
                    firstContentControl.TransitionsEnabled = false;
                }
            };
        }
    }
}
