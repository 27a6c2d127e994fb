/*
 * Code-behind for the FTP save settings panel, which turns off the content transition animation
 * once the control has loaded.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using MahApps.Metro.Controls;
using Elravo.UI.Wpf.Views.Helper;

namespace Elravo.UI.Wpf.Views.FileActionSetting
{
    /// <summary>
    /// Interaction logic for SaveFTPActionSettingView.xaml
    /// </summary>
    public partial class SaveFTPActionSettingView : UserControl
    {
        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public SaveFTPActionSettingView()
        {
            InitializeComponent();
            // The MetroContentControl can be found only after loading, when the visual tree
            // exists.
            Loaded += (s, e) =>
            {
                var contentControl = this.Descendants<MetroContentControl>().FirstOrDefault();
                // If no MetroContentControl is found, nothing changes.
                if (contentControl != null)
                {
                    contentControl.TransitionsEnabled = false;
                }
            };
        }

        #endregion
    }
}
