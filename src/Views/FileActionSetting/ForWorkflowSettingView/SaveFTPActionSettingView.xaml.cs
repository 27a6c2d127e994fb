/*
 * On each Loaded event, finds the first MetroContentControl among this view's descendants and
 * switches off its transition animations; if none is found, nothing changes.
 */
using MahApps.Metro.Controls;
using Elravo.UI.Wpf.Views.Helper;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Elravo.UI.Wpf.Views.FileActionSetting.ForWorkflowSettingView
{
    /// <summary>
    /// SaveFTPActionSettingView.xaml の相互作用ロジック
    /// </summary>
    public partial class SaveFTPActionSettingView : UserControl
    {
        public SaveFTPActionSettingView()
        {
            InitializeComponent();
            Loaded += (s, e) =>
            {
                // Runs on every load, so transitions stay off if the view is loaded again.
                var mainContent = this.Descendants<MetroContentControl>().FirstOrDefault();
                if (mainContent != null)
                {
                    mainContent.TransitionsEnabled = false;
                }
            };
        }
    }
}
