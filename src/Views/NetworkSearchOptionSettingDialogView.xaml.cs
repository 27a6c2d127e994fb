/*
 * Code-behind for a MahApps window that disables the content transition of the first
 * MetroContentControl found among its descendants once the window has loaded.
 */
using System.Linq;
using MahApps.Metro.Controls;
using Elravo.UI.Wpf.Views.Helper;

namespace Elravo.UI.Wpf.Views
{
    /// <summary>
    /// NetworkSearchOptionSettingDialog
    /// </summary>
    public partial class NetworkSearchOptionSettingDialogView : MetroWindow
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public NetworkSearchOptionSettingDialogView()
        {
            this.InitializeComponent();
            // This runs in Loaded, not straight after InitializeComponent, so the window's
            // templated parts are already present.
            this.Loaded += (s, e) =>
            {
                var mccs = this.Descendants().OfType<MetroContentControl>().FirstOrDefault();
                if (mccs != null)
                {
                    mccs.TransitionsEnabled = false;
                }
            };
        }
        
    }
}
