/*
 * Code-behind for a MetroWindow dialog that switches off content transitions on the first
 * MetroContentControl when loaded and writes a "TraceView" information entry from its Loaded
 * handler.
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
    /// VersionDialogView.xaml の相互作用ロジック
    /// </summary>
    public partial class VersionDialogView : MetroWindow
    {
        public VersionDialogView()
        {
            InitializeComponent();
            // Runs on each Loaded event; when no MetroContentControl is found, the window keeps
            // its transitions.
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
    }
}
