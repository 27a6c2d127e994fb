/*
 * Code-behind for a MahApps dialog that, once loaded, disables the transition animation of its
 * first MetroContentControl and then logs a TraceView entry.
 */
using MahApps.Metro.Controls;
using Elravo.Common.Log;
using Elravo.UI.Wpf.Views.Helper;
using System.Linq;
using System.Windows;
namespace Elravo.UI.Wpf.Views
{
	public partial class BOCLogSettingInformationDialogView : MetroWindow
	{
		public BOCLogSettingInformationDialogView()
		{
			this.InitializeComponent();
			Loaded += async (s, e) =>
			{
				MetroContentControl control = this.Descendants<MetroContentControl>().FirstOrDefault();
				if (control != null)
				{
					control.TransitionsEnabled = false;
				}

				// The write is awaited after the transition change, so logging never delays it,
				// and its returned value is discarded.
				_ = await LogOutput.GetInstance().WriteAsync(LogOutput.Event.TraceView, "TraceView", 1, null, null);
			};
		}
	}
}
