/*
 * Code-behind for a MahApps dialog with two load-time steps. A Loaded handler attached in the
 * constructor turns off the first MetroContentControl's transition animation, and
 * MetroWindow_Loaded separately writes a TraceView entry to the shared LogOutput instance.
 */
using MahApps.Metro.Controls;
using Elravo.Common.Log;
using Elravo.UI.Wpf.Views.Helper;
using System.Linq;
using System.Windows;
namespace Elravo.UI.Wpf.Views
{
	/// <summary>
	/// CanContiueMessageDialogView.xaml の相互作用ロジック
	/// </summary>
	public partial class CanContiueMessageDialogView : MetroWindow
	{
		public CanContiueMessageDialogView()
		{
			this.InitializeComponent();
			Loaded += (s, e) =>
			{
				MetroContentControl control = this.Descendants<MetroContentControl>().FirstOrDefault();
				if (control != null)
				{
					control.TransitionsEnabled = false;
				}
			};
		}

		private async void MetroWindow_Loaded(object sender, RoutedEventArgs e)
		{
			_ = await LogOutput.GetInstance().WriteAsync(
				LogOutput.Event.TraceView, "TraceView", 1, null, null);
		}
	}
}
