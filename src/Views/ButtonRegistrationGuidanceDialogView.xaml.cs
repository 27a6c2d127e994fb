/*
 * Code-behind for the button registration guidance dialog. The constructor builds the XAML content
 * and, once the window has loaded, turns off transitions on the first MetroContentControl beneath
 * it. MetroWindow_Loaded writes one trace log entry.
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
    /// ButtonRegistrationGuidanceDialogView.xaml 的交互逻辑
    /// </summary>
    public partial class ButtonRegistrationGuidanceDialogView
    {
        /// <summary>
        /// コンストラクター
        /// </summary>
        public ButtonRegistrationGuidanceDialogView()
        {
            this.InitializeComponent();

            // The search waits for Loaded because template-generated controls such as
            // MetroContentControl are not in the visual tree before then.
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
            // Writes a TraceInformation entry tagged "TraceView". The method is async void, so
            // nothing waits for the write to finish.
            await LogOutput.GetInstance().WriteAsync( Event.TraceInformation, "TraceView", 1u, null, null, "", "", "", 0, 0 );
        }
    }
}
