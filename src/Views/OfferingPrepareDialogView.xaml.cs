/*
 * Code-behind for a dialog whose constructor loads the XAML content. On Loaded, it disables the
 * transition of the first MetroContentControl beneath the window, if one exists.
 */
using Elravo.Common.Log;
using Elravo.UI.Wpf.Views.Helper;
using System.Linq;
using System.Windows;
using Elravo.Common;

namespace Elravo.UI.Wpf.Views
{
    /// <summary>
    /// OfferingPrepareDialogView.xaml 的交互逻辑
    /// </summary>
    public partial class OfferingPrepareDialogView
    {
        public OfferingPrepareDialogView()
        {
            this.InitializeComponent();

            // Runs on Loaded so the templated visual tree is already built when it is searched.
            this.Loaded += (s, e) =>
            {
                var firstContentControl = this.Descendants<MahApps.Metro.Controls.MetroContentControl>().FirstOrDefault();
                if (firstContentControl != null)
                {
                    firstContentControl.TransitionsEnabled = false;
                }
            };
        }
    }
}
