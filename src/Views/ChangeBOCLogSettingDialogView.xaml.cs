/*
 * Code-behind for a MahApps dialog whose Loaded handler first disables the transition animation of
 * its first MetroContentControl, then awaits a TraceView write to the shared LogOutput instance.
 */
using MahApps.Metro.Controls;
using Elravo.Common.Log;
using Elravo.UI.Wpf.Views.Helper;
using System.Linq;
using System.Windows;
namespace Elravo.UI.Wpf.Views
{
	public partial class ChangeBOCLogSettingDialogView : MetroWindow
	{
		public ChangeBOCLogSettingDialogView()
		{
			this.InitializeComponent();
			Loaded += async (s, e) =>
			{
				MetroContentControl control = this.Descendants<MetroContentControl>().FirstOrDefault();
				if (control != null)
				{
					control.TransitionsEnabled = false;
				}

				_ = await LogOutput.GetInstance().WriteAsync(LogOutput.Event.TraceView, "TraceView", 1, null, null);
			};
		}
	}
}
