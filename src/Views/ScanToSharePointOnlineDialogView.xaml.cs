/*
 * Code-behind for a MahApps dialog whose Loaded handler disables content transitions on the first
 * MetroContentControl among its descendants and then hands the window to
 * FileActionDialogHeightUtils.SetWindowHeight.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using MahApps.Metro.Controls;
using Elravo.Common.Log;
using Elravo.UI.Core.DisplayObjects;
using Elravo.UI.Core.ViewModels;
using Elravo.UI.Wpf.Utils;
using Elravo.UI.Wpf.Views.Helper;

namespace Elravo.UI.Wpf.Views
{
    /// <summary>
    /// ScanToSharePointOnlineDialogView
    /// </summary>
    public partial class ScanToSharePointOnlineDialogView : MetroWindow
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ScanToSharePointOnlineDialogView()
        {
            this.InitializeComponent();
            this.Loaded += (s, e) =>
            {
                var mccs = this.Descendants().OfType<MetroContentControl>().FirstOrDefault();
                if (mccs != null)
                {
                    mccs.TransitionsEnabled = false;
                }

                // This runs on each Loaded event, after layout, even when no MetroContentControl
                // was found.
                FileActionDialogHeightUtils.SetWindowHeight(this);
            };
        }
    }
}
