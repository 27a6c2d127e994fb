/*
 * Code-behind for a MahApps MetroWindow. When the window loads, it switches off content
 * transitions on the first MetroContentControl in its tree, and its Loaded handler writes a
 * "TraceView" information entry to LogOutput.GetInstance().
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
    /// BocBolLinkView.xaml の相互作用ロジック
    /// </summary>
    public partial class BocBolLinkView : MetroWindow
    {
        public BocBolLinkView()
        {
            InitializeComponent();
            Loaded += (s, e) =>
            {
                var metroContentControl = this.Descendants<MetroContentControl>().FirstOrDefault();
                if (metroContentControl != null) metroContentControl.TransitionsEnabled = false;
            };
        }

        /// <summary>
        /// Because the handler is async void, an exception from the log write is raised on the UI
        /// dispatcher and is not returned to any caller.
        /// </summary>
        private async void MetroWindow_Loaded(object sender, RoutedEventArgs e)
        {
            await LogOutput.GetInstance().WriteAsync(LogOutput.Event.Information, "TraceView");
        }
    }
}
