/*
 * Code-behind for the subscription service introduction window. The constructor initializes the
 * XAML and defers disabling transitions on the first MetroContentControl until Loaded.
 * MetroWindow_Loaded records a trace entry.
 */
using System.Linq;
using System.Windows;
using Elravo.Common;
using Elravo.Common.Log;
using Elravo.UI.Wpf.Views.Helper;
using static Elravo.Common.Log.LogOutput;

namespace Elravo.UI.Wpf.Views
{
    /// <summary>
    /// SubscriptionServiceIntroductionView.xaml 的交互逻辑
    /// </summary>
    public partial class SubscriptionServiceIntroductionView
    {
        /// <summary>
        /// コンストラクター
        /// </summary>
        public SubscriptionServiceIntroductionView()
        {
            this.InitializeComponent();

            // Deferred to Loaded because the template parts searched by Descendants exist only
            // once the window has loaded.
            this.Loaded += (s, e) =>
            {
                var firstContentControl = this.Descendants<MahApps.Metro.Controls.MetroContentControl>().FirstOrDefault();
                if (firstContentControl != null)
                {
                    firstContentControl.TransitionsEnabled = false;
                }
            };
        }

        private async void MetroWindow_Loaded( object sender, RoutedEventArgs e )
        {
            // Only the event type, the "TraceView" tag and 1u carry values; the other arguments
            // are null, empty or zero.
            await LogOutput.GetInstance().WriteAsync( Event.TraceInformation, "TraceView", 1u, null, null, "", "", "", 0, 0 );
        }
    }
}
