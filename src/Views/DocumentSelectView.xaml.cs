/*
 * Code-behind for an MvvmCross WPF view whose only logic writes a TraceView entry to the shared
 * LogOutput in MvxWpfView_Loaded, discarding the result.
 */
using MvvmCross.Wpf.Views;
using Elravo.Common.Log;
namespace Elravo.UI.Wpf.Views
{
	public partial class DocumentSelectView : MvxWpfView
	{
		public DocumentSelectView()
		{
			this.InitializeComponent();
		}

		private async void MvxWpfView_Loaded(object sender, System.Windows.RoutedEventArgs e)
		{
			_ = await LogOutput.GetInstance().WriteAsync(
				LogOutput.Event.TraceView, "TraceView", 1, null, null);
		}
	}
}
