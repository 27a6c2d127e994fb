/*
 * Code-behind for a MahApps dialog that, once loaded, switches off content transitions on the
 * first MetroContentControl among its descendants and then passes the window to
 * FileActionDialogHeightUtils.SetWindowHeight.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using MahApps.Metro.Controls;
using Elravo.UI.Core.DisplayObjects;
using Elravo.UI.Core.ViewModels;
using Elravo.UI.Wpf.Utils;
using Elravo.UI.Wpf.Views.Helper;

namespace Elravo.UI.Wpf.Views
{
    /// <summary>
    /// SendByEmailDialog
    /// </summary>
    public partial class SendByEmailDialog : MetroWindow
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public SendByEmailDialog()
        {
            this.InitializeComponent();
            this.Loaded += (s, e) =>
            {
                var mccs = this.Descendants().OfType<MetroContentControl>().FirstOrDefault();
                // A null result only skips the transition change, and the height call below still
                // runs.
                if (mccs != null)
                {
                    mccs.TransitionsEnabled = false;
                }

                FileActionDialogHeightUtils.SetWindowHeight(this);
            };
        }  
    }
}
