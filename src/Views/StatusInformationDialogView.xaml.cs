/*
 * Code-behind for a MetroWindow dialog whose single Loaded handler disables content transitions on
 * the first MetroContentControl and then logs a "TraceView" information entry.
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
    /// StatusInformationDialogView.xaml の相互作用ロジック
    /// </summary>
    public partial class StatusInformationDialogView : MetroWindow
    {
        public StatusInformationDialogView()
        {
            InitializeComponent();
            // Transitions are turned off before the first await, so that step finishes
            // synchronously within the Loaded event.
            Loaded +=async (s, e) =>
            {
                var metroContentControl = this.Descendants<MetroContentControl>().FirstOrDefault();
                if (metroContentControl != null) metroContentControl.TransitionsEnabled = false;
                await LogOutput.GetInstance().WriteAsync(LogOutput.Event.Information, "TraceView");
            };
        }
    }
}
