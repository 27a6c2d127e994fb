/*
 * Code-behind for a cancel dialog. Apart from XAML initialization, its only logic is switching off
 * transitions on the first MetroContentControl once the window has loaded.
 */
using System.Linq;
using System.Windows.Controls;
using Elravo.UI.Wpf.Views.Helper;

namespace Elravo.UI.Wpf.Views.PushFunctionSetting
{
    /// <summary>
    /// PushFunctionSettingCancelDialogView
    /// </summary>
    public partial class PushFunctionSettingCancelDialogView
    {

        /// <summary> コンストラクター </summary>
        public PushFunctionSettingCancelDialogView()
        {
            this.InitializeComponent();

            this.Loaded += (s, e) =>
            {
                // FirstOrDefault yields null when no such control exists, and the check below
                // skips that case.
                var firstContentControl = this.Descendants<MahApps.Metro.Controls.MetroContentControl>().FirstOrDefault();
                if (firstContentControl != null)
                {
                    firstContentControl.TransitionsEnabled = false;
                }
            };

        }


    }
}
