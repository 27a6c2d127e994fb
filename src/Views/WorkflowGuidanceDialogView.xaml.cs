/*
 * Code-behind for the workflow guidance dialog. It disables transitions on its first
 * MetroContentControl once loaded and writes a "TraceView" trace entry from MetroWindow_Loaded.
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
    /// WorkflowGuidanceDialogView.xaml の相互作用ロジック
    /// </summary>
    public partial class WorkflowGuidanceDialogView
    {
        /// <summary>
        /// 初期化
        /// </summary>
        public WorkflowGuidanceDialogView()
        {
            this.InitializeComponent();
            
            // Subscribed in the constructor so the handler is in place before the first Loaded
            // event fires.
            this.Loaded += ( s, e ) =>
            {
                var firstContentControl = this.Descendants<MahApps.Metro.Controls.MetroContentControl>().FirstOrDefault();
                if( firstContentControl != null )
                {
                    firstContentControl.TransitionsEnabled = false;
                }
            };
        }

        private async void MetroWindow_Loaded( object sender, RoutedEventArgs e )
        {
            // Only the event type, "TraceView" and 1u carry values; the other arguments are null,
            // empty or zero.
            await LogOutput.GetInstance().WriteAsync( Event.TraceInformation, "TraceView", 1u, null, null, "", "", "", 0, 0 );
        }
    }
}
