/*
 * Code-behind for a MetroWindow dialog that turns off content transitions on the first
 * MetroContentControl once loaded and logs a "TraceView" information entry from its Loaded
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
    /// SelectWorkflowTemplateDialogView.xaml の相互作用ロジック
    /// </summary>
    public partial class SelectWorkflowTemplateDialogView : MetroWindow
    {
        public SelectWorkflowTemplateDialogView()
        {
            InitializeComponent();
            // The lambda checks for null because the content control is looked up in the tree and
            // may be absent.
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
