/*
 * Code-behind for a MetroWindow dialog. On load it disables content transitions on the first
 * MetroContentControl and logs a "TraceView" information entry, and its close button handler
 * closes the window from code-behind.
 */
using MahApps.Metro.Controls;
using Elravo.Common.Log;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Elravo.UI.Wpf.Views.Helper;

namespace Elravo.UI.Wpf.Views
{
    /// <summary>
    /// OfferingPermissionDescriptionDialogView.xaml の相互作用ロジック
    /// </summary>
    public partial class OfferingPermissionDescriptionDialogView : MetroWindow
    {
        public OfferingPermissionDescriptionDialogView()
        {
            InitializeComponent();
            // Runs on every Loaded event; if the tree has no MetroContentControl, nothing changes.
            Loaded += (s, e) =>
            {
                var metroContentControl = this.Descendants<MetroContentControl>().FirstOrDefault();
                if (metroContentControl != null) metroContentControl.TransitionsEnabled = false;
            };
        }

        private async void MetroWindow_Loaded(object sender, RoutedEventArgs e)
        {
            await LogOutput.GetInstance().WriteAsync(LogOutput.Event.Information, "TraceView");
        }

        /// <summary>
        /// 閉じるボタン: このダイアログはビューモデルを持たないので、ここで閉じる
        /// </summary>
        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
