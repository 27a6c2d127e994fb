/*
 * MvvmCross WPF view that gives a text box focus with its text fully selected as it loads, and
 * logs a TraceView application event when the view loads.
 */
using MvvmCross.Wpf.Views;
using Elravo.Common.Log;
using System.Windows;
using System.Windows.Controls;

namespace Elravo.UI.Wpf.Views
{
    public partial class SaveWorkflowView : MvxWpfView
    {
        public SaveWorkflowView()
        {
            InitializeComponent();
        }

        private void TextBox_Loaded(object sender, RoutedEventArgs e)
        {
            // Senders that are not a TextBox are ignored. Calling Focus before SelectAll leaves
            // the box active with its current text highlighted, so the first keystroke replaces
            // that text.
            if (sender is TextBox tb) {
                tb.Focus();

                tb.SelectAll();
            }
        }

        private async void MvxWpfView_Loaded(object sender, RoutedEventArgs e)
        {
            // Log output: 運用イベントログ出力
            await LogOutput.GetInstance().WriteAsync(LogOutput.Event.アプリケーション, "TraceView");
        }
    }
}
