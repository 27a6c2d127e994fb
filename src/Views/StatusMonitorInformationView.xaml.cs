/*
 * Code-behind for a MahApps window that only disables content transitions on the first
 * MetroContentControl among its descendants once the window has loaded.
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
    /// StatusMonitorInformation
    /// </summary>
    public partial class StatusMonitorInformationView : MetroWindow
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public StatusMonitorInformationView()
        {
            this.InitializeComponent();
            // The handler is attached after InitializeComponent and runs each time Loaded is
            // raised, because the descendant search needs the loaded visual tree.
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
