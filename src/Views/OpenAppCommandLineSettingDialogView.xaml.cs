/*
 * Code-behind for a MahApps window that, on Loaded, turns off content transitions on the first
 * MetroContentControl among its descendants and then awaits an ENTERING trace entry tagged
 * "TraceView".
 */
using System.Linq;
using System.Windows;
using MahApps.Metro.Controls;
using Elravo.Common.Log;
using Elravo.UI.Wpf.Views.Helper;

namespace Elravo.UI.Wpf.Views
{
    /// <summary>
    /// OpenAppCommandLineSettingDialogView
    /// </summary>
    public partial class OpenAppCommandLineSettingDialogView : MetroWindow
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public OpenAppCommandLineSettingDialogView()
        {
            this.InitializeComponent();
            this.Loaded += async (s, e) =>
            {
                var mccs = this.Descendants().OfType<MetroContentControl>().FirstOrDefault();
                if (mccs != null)
                {
                    mccs.TransitionsEnabled = false;
                }

                // The transition change runs before this first await, so it takes effect
                // synchronously during Loaded, and only the logging completes later.
                await LogOutput.GetInstance().WriteAsync(LogOutput.Event.ENTERING, "TraceView", 1u, null, null, "", "", "", 0, 0);
            };
        }
    }
}
