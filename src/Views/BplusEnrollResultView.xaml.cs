using MahApps.Metro.Controls;
using Elravo.Common.Log;
using Elravo.UI.Wpf.Services;
using Elravo.UI.Wpf.Views.Helper;
using System.Linq;
using System.Windows;

namespace Elravo.UI.Wpf.Views
{
	/// <summary>
	/// Interaction logic for BplusEnrollResultView.xaml
	/// </summary>
	public partial class BplusEnrollResultView : MetroWindow
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public BplusEnrollResultView()
		{
			InitializeComponent();

			// Turn off switch dialog animation
			Loaded += delegate
			{
				// The content control is looked up after loading because it is created from the
				// window template.
				var metroContentControl =
					this.Descendants<MetroContentControl>().FirstOrDefault();
				if (metroContentControl != null)
				{
					// To turn on TransitionsEnabled,
					// you need to register the following events
					// System.ArgumentNullException:
					// Value cannot be null.Parameter name: value
					// Reference:https://stackoverflow.com/questions/13151880/
					// mahapps-metro-how-do-i-disable-animation-transition-on-metrowindow
					metroContentControl.TransitionsEnabled = false;
				}
			};
		}

		/// <summary>
		/// Writes one usage-log entry for each load of the enrol result view.
		/// </summary>
		private async void MetroWindow_Loaded(object sender, RoutedEventArgs e)
		{
			await LogOutput.GetInstance().WriteAsync(LogOutput.Event.UsageLog, "TraceView", 1u, null, null);
		}
	}
}
