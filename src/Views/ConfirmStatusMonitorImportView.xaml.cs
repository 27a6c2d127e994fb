/*
 * Code-behind for a MahApps window whose only behavior is to switch off content transitions on the
 * first MetroContentControl among its descendants when the window loads.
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
    /// ConfirmStatusMonitorImport
    /// </summary>
    public partial class ConfirmStatusMonitorImportView : MetroWindow
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ConfirmStatusMonitorImportView()
        {
            this.InitializeComponent();
            this.Loaded += (s, e) =>
            {
                var mccs = this.Descendants().OfType<MetroContentControl>().FirstOrDefault();
                // If no such control exists, loading continues without any change.
                if (mccs != null)
                {
                    mccs.TransitionsEnabled = false;
                }
            };
        }
    }
}
