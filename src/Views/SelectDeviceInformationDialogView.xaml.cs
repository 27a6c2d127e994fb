/*
 * Code-behind for a MetroWindow dialog that turns off content transitions on the first
 * MetroContentControl when loaded and writes a "TraceView" information entry to the log from its
 * Loaded handler.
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
    /// SelectDeviceInformationDialogView.xaml の相互作用ロジック
    /// </summary>
    public partial class SelectDeviceInformationDialogView : MetroWindow
    {
        public SelectDeviceInformationDialogView()
        {
            InitializeComponent();
            Loaded += (s, e) =>
            {
                var metroContentControl = this.Descendants<MetroContentControl>().FirstOrDefault();
                if (metroContentControl != null) metroContentControl.TransitionsEnabled = false;
            };

        }

        /// <summary>
        /// Because the handler is async void, a failure in the log write surfaces on the UI
        /// dispatcher, not in any caller.
        /// </summary>
        private async void MetroWindow_Loaded(object sender, RoutedEventArgs e)
        {
            await LogOutput.GetInstance().WriteAsync(LogOutput.Event.Information, "TraceView");
        }

    }
}
