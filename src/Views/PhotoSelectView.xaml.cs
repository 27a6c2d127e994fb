/*
 * Code-behind for an MvvmCross WPF view that loads its XAML layout and writes a trace log entry
 * once the view is loaded.
 */
using MvvmCross.Wpf.Views;
using Elravo.Common.Log;
using System.Windows;

namespace Elravo.UI.Wpf.Views
{
    /// <summary>
    /// PhotoSelectView.xaml の相互作用ロジック
    /// </summary>
    public partial class PhotoSelectView : MvxWpfView
    {
        public PhotoSelectView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The handler is async void, so loading continues at the await without waiting for the log
        /// write.
        /// </summary>
        private async void MvxWpfView_Loaded(object sender, RoutedEventArgs e)
        {
            await LogOutput.GetInstance().WriteAsync(LogOutput.Event.TraceMethod, "TraceView", 1);
        }
    }
}
