/*
 * Code-behind for a MahApps dialog with two load-time steps. The constructor hooks Loaded to
 * disable the first MetroContentControl's transition animation, while MetroWindow_Loaded awaits a
 * TraceView entry in the shared log.
 */
using MahApps.Metro.Controls;
using Elravo.Common.Log;
using Elravo.UI.Wpf.Views.Helper;
using System.Linq;
using System.Windows;
namespace Elravo.UI.Wpf.Views
{
	public partial class ConfirmNonSeparationModeDialogView : MetroWindow
	{
		public ConfirmNonSeparationModeDialogView()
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
