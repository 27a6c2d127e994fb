/*
 * Code-behind for the workflow file action setting dialog. When loaded, it disables transitions on
 * the first MetroContentControl and then calls FileActionDialogHeightUtils.SetWindowHeight with
 * itself. MetroWindow_Loaded writes a trace log entry.
 */
using System.Linq;
using System.Windows;
using Elravo.Common;
using Elravo.Common.Log;
using Elravo.UI.Wpf.Utils;
using Elravo.UI.Wpf.Views.Helper;

namespace Elravo.UI.Wpf.Views
{
    /// <summary>
    /// WorkflowFileActionSettingDialogView.xaml の相互作用ロジック
    /// </summary>
    public partial class WorkflowFileActionSettingDialogView
    {
        /// <summary>
        /// 初期化
        /// </summary>
        public WorkflowFileActionSettingDialogView()
        {
            this.InitializeComponent();

            this.Loaded += (s, e) =>
            {
                var firstContentControl = this.Descendants<MahApps.Metro.Controls.MetroContentControl>().FirstOrDefault();
                if (firstContentControl != null)
                {
                    firstContentControl.TransitionsEnabled = false;
                }
                // Runs whether or not a MetroContentControl was found, and only after Loaded, when
                // the window has its visual tree.
                FileActionDialogHeightUtils.SetWindowHeight(this);
            };
        }

        private async void MetroWindow_Loaded( object sender, RoutedEventArgs e )
        {
            await LogOutput.GetInstance().WriteAsync( LogOutput.Event.TraceInformation, "TraceView", 1u, null, null, "", "", "", 0, 0 );
        }
    }
}
