/*
 * Code-behind for a MahApps dialog that, on Loaded, disables content transitions on the first
 * MetroContentControl among its descendants and then passes itself to
 * FileActionDialogHeightUtils.SetWindowHeight. A separate asynchronous handler writes an ENTERING
 * trace entry tagged "TraceView".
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
    /// ScanToFTPDialog
    /// </summary>
    public partial class ScanToFTPDialogView : MetroWindow
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ScanToFTPDialogView()
        {
            this.InitializeComponent();
            this.Loaded += (s, e) =>
            {
                var mccs = this.Descendants().OfType<MetroContentControl>().FirstOrDefault();
                if (mccs != null)
                {
                    mccs.TransitionsEnabled = false;
                }

                // This is called only after the window has loaded, so its content has already been
                // laid out when the height helper receives it. The transition is disabled before
                // this call.
                FileActionDialogHeightUtils.SetWindowHeight(this);
            };
        }  

        #region イベント
        /// <summary>
        /// Do when window load
        /// </summary>
        /// <param name="sender">Sender = object sender</param>
        /// <param name="e">e = RoutedEventArgs</param>
        /// <description>Writes a trace log</description>
        private async void MetroWindow_Loaded(object sender, RoutedEventArgs e)
        {
            await LogOutput.GetInstance().WriteAsync(LogOutput.Event.ENTERING, "TraceView", 1u, null, null, "", "", "", 0, 0);
        }
        #endregion

    }
}
