/*
 * Code-behind for the push scan setting dialog. On Loaded it disables the first
 * MetroContentControl's transitions and then passes the window to
 * FileActionDialogHeightUtils.SetWindowHeight. A separate window-loaded handler writes one trace
 * entry, and combo box preview key presses go to AccessibilityHandler.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Elravo.Common;
using Elravo.Common.Log;
using Elravo.UI.Wpf.Utils;
using Elravo.UI.Wpf.Views.Helper;
using static Elravo.Common.Log.LogOutput;

namespace Elravo.UI.Wpf.Views.PushScanSettingDialog
{
    /// <summary>
    /// PushScanSettingDialogView.xaml の相互作用ロジック
    /// </summary>
    public partial class PushScanSettingDialogView
    {
        /// <inheritdoc />
        public PushScanSettingDialogView()
        {
            this.InitializeComponent();

            this.Loaded += ( s, e ) =>
            {
                var firstContentControl = this.Descendants<MahApps.Metro.Controls.MetroContentControl>().FirstOrDefault();
                if( firstContentControl != null )
                {
                    firstContentControl.TransitionsEnabled = false;
                }

                // Called inside the Loaded lambda, after the transition change, so the height
                // logic receives a window whose visual tree already exists.
                FileActionDialogHeightUtils.SetWindowHeight(this);
            };
        }

        private async void MetroWindow_Loaded( object sender, RoutedEventArgs e )
        {
            // The method is async void, so nothing waits for this trace write.
            await LogOutput.GetInstance().WriteAsync( Event.TraceInformation, "TraceView", 1u, null, null, "", "", "", 0, 0 );
        }

        #region ComboBoxのキーダウンイベントを処理

        private void ComboBox_PreviewKeyDown( object sender, KeyEventArgs e )
        {
            AccessibilityHandler.OnComboBoxPreviewKeyDown( sender, e );
        }

        #endregion

    }
}
