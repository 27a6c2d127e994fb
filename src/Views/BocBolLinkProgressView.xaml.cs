/*
 * Code-behind for a MahApps window that, once loaded, turns off content transitions on the first
 * MetroContentControl found among its descendants. A separate asynchronous Loaded handler writes
 * an ENTERING trace entry tagged "TraceView".
 */
using System.Linq;
using System.Windows;
using MahApps.Metro.Controls;
using Elravo.Common.Log;
using Elravo.UI.Wpf.Views.Helper;

namespace Elravo.UI.Wpf.Views
{
    /// <summary>
    /// BocBolLinkProgress
    /// </summary>
    public partial class BocBolLinkProgressView : MetroWindow
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public BocBolLinkProgressView()
        {
            this.InitializeComponent();
            // The search waits for Loaded because the window's templated parts only exist once the
            // window has been laid out.
            this.Loaded += (s, e) =>
            {
                var mccs = this.Descendants().OfType<MetroContentControl>().FirstOrDefault();
                // A window without such a control is left unchanged.
                if (mccs != null)
                {
                    mccs.TransitionsEnabled = false;
                }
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
