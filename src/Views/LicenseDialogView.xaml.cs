using System.Linq;
using System.Windows;
using MahApps.Metro.Controls;
using Elravo.Common.Log;
using Elravo.UI.Wpf.Views.Helper;

namespace Elravo.UI.Wpf.Views
{
    /// <summary>
    /// LicenseDialog
    /// </summary>
    public partial class LicenseDialogView : MetroWindow
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public LicenseDialogView()
        {
            this.InitializeComponent();
            // Trace logging for this window happens in MetroWindow_Loaded, so this handler only
            // switches off content transitions.
            this.Loaded += (s, e) =>
            {
                // If the window template holds no MetroContentControl, nothing changes and the
                // window still opens.
                var mccs = this.Descendants().OfType<MetroContentControl>().FirstOrDefault();
                if (mccs != null)
                {
                    mccs.TransitionsEnabled = false;
                }
            };
        }
  
        #region イベントハンドラ

        /// <summary>
        /// Do when window load
        /// </summary>
        /// <param name="sender">Sender = object sender</param>
        /// <param name="e">e = RoutedEventArgs</param>
        /// <description>Writes a trace log</description>
        private async void MetroWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // async void lets the Loaded event return without waiting for the log write to finish.
            await LogOutput.GetInstance().WriteAsync(LogOutput.Event.ENTERING, "TraceView", 1u, null, null, "", "", "", 0, 0);
        }

        #endregion
    }
}
