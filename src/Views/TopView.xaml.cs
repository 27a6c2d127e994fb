/*
 * Code-behind for a view whose Loaded handler writes a "TraceView" information entry to the log.
 */
using Elravo.Common.Log;
using System;
using System.Windows;

namespace Elravo.UI.Wpf.Views
{
    public partial class TopView
    {
        public TopView()
        {
            InitializeComponent();
        }

        private async void MvxWpfView_Loaded(object sender, RoutedEventArgs e)
        {
            await LogOutput.GetInstance().WriteAsync(LogOutput.Event.Information, "TraceView");
        }

    }
}
