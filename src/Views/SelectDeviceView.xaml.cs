/*
 * Code-behind for the device-selection MetroWindow. On load it disables content transitions and
 * logs a "TraceView" information entry; on closing it logs a communication entry and then stops
 * the view model's device search.
 */
using MahApps.Metro.Controls;
using Elravo.Common.Log;
using Elravo.UI.Wpf.Views.Helper;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Elravo.UI.Wpf.Views
{
    /// <summary>
    /// SelectDeviceView.xaml の相互作用ロジック
    /// </summary>
    public partial class SelectDeviceView : MetroWindow
    {
        public SelectDeviceView()
        {
            InitializeComponent();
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
        /// StopSearch runs only after the awaited log write resumes, and only when DataContext is a
        /// SelectDeviceViewModel; the close is never cancelled here.
        /// </summary>
        private async void MetroWindow_Closing(object sender, CancelEventArgs e)
        {
            await LogOutput.GetInstance().WriteAsync(LogOutput.Event.Communication, "TraceView");
            (DataContext as Elravo.UI.Core.ViewModels.SelectDeviceViewModel)?.StopSearch();
        }
    }
}
