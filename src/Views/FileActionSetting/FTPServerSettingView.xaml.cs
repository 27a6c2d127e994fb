/*
 * Window for FTP server settings: once loaded, it turns off the content transition animation and
 * lets the shared height helper size the window.
 */
using MahApps.Metro.Controls;
using Elravo.UI.Wpf.Utils;
using System.Linq;
using System.Windows;
using Elravo.UI.Wpf.Views.Helper;

namespace Elravo.UI.Wpf.Views.FileActionSetting
{
    /// <summary>
    /// FTPServerSettingView.xaml の相互作用ロジック
    /// </summary>
    public partial class FTPServerSettingView : MetroWindow
    {
        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public FTPServerSettingView()
        {
            InitializeComponent();

            // The template's visual tree exists only after Loaded, so the search for the content
            // control cannot run in the constructor.
            Loaded += (s, e) =>
            {
                var contentControl = this.Descendants<MetroContentControl>().FirstOrDefault();
                // FirstOrDefault yields null when no MetroContentControl is found, and then only
                // the height step runs.
                if (contentControl != null)
                {
                    contentControl.TransitionsEnabled = false;
                }

                // This runs after the transition change, and only once the window's content is
                // loaded.
                FileActionDialogHeightUtils.SetWindowHeight(this);
            };
        }

        #endregion
    }
}
