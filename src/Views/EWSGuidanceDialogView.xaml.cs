/*
 * Code-behind for a MahApps dialog. The constructor attaches a Loaded handler that stops the first
 * MetroContentControl from animating its content in, and MetroWindow_Loaded awaits a TraceView
 * entry in the shared LogOutput.
 */
using MahApps.Metro.Controls;
using Elravo.Common.Log;
using Elravo.UI.Wpf.Views.Helper;
using System.Linq;
using System.Windows;
namespace Elravo.UI.Wpf.Views
{
	/// <summary>
	/// EWSGuidanceDialogView.xaml の相互作用ロジック
	/// </summary>
	public partial class EWSGuidanceDialogView : MetroWindow
	{
		public EWSGuidanceDialogView()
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
