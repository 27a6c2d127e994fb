/*
 * Code-behind for a plain WPF Window whose only logic, Window_Loaded, writes a TraceView entry to
 * the shared LogOutput and discards the returned value.
 */
using Elravo.Common.Log;
using System.Windows;
namespace Elravo.UI.Wpf.Views
{
	/// <summary>
	/// CircleIndicatorDialogView.xaml の相互作用ロジック
	/// </summary>
	public partial class CircleIndicatorDialogView : Window
	{
		public CircleIndicatorDialogView()
		{
			this.InitializeComponent();
		}

		private async void Window_Loaded(object sender, RoutedEventArgs e)
		{
			_ = await LogOutput.GetInstance().WriteAsync(
				LogOutput.Event.TraceView, "TraceView", 1, null, null);
		}
	}
}
