/*
 * MvvmCross WPF view whose only code-behind work is writing a TraceView entry to the アプリケーション
 * event log when the view loads.
 */
using MvvmCross.Wpf.Views;
using Elravo.Common.Log;
using System.Windows.Controls;

namespace Elravo.UI.Wpf.Views
{
    public partial class ScanAfterView : MvxWpfView
    {
        public ScanAfterView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The await returns control to WPF at once, so loading is not held up by the log write.
        /// </summary>
        private async void MvxWpfView_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Log output: 運用イベントログ出力
            await LogOutput.GetInstance().WriteAsync(LogOutput.Event.アプリケーション, "TraceView");
        }
    }
}
