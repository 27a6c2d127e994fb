/*
 * Code-behind for an announcement dialog. It disables the first MetroContentControl's transitions
 * after loading and lets its view model veto closing through CanClose.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Elravo.UI.Wpf.Views.Helper;

namespace Elravo.UI.Wpf.Views.PushFunctionSetting
{
    /// <summary>
    /// PushFunctionSettingAnnounceDialogView
    /// </summary>
    public partial class PushFunctionSettingAnnounceDialogView
    {

        /// <summary> コンストラクター </summary>
        public PushFunctionSettingAnnounceDialogView()
        {
            this.InitializeComponent();

            this.Loaded += ( s, e ) =>
            {
                var firstContentControl = this.Descendants<MahApps.Metro.Controls.MetroContentControl>().FirstOrDefault();
                if( firstContentControl != null )
                {
                    firstContentControl.TransitionsEnabled = false;
                }
            };
        }


        private void MetroWindow_Closing( object sender, CancelEventArgs e )
        {
            // Closing is allowed only when the DataContext is a
            // PushFunctionSettingAnnounceDialogViewModel whose CanClose returns true. Any other
            // DataContext makes the ?? fallback false, so the window stays open.
            var cancel = ( base.DataContext as Elravo.UI.Core.ViewModels.PushFunctionSetting.PushFunctionSettingAnnounceDialogViewModel )?.CanClose() ?? false;

            // trueでキャンセル
            e.Cancel = !cancel;
        }
    }

}
