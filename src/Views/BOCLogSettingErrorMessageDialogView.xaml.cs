/*
 * Code-behind for a MahApps dialog that switches off its content transition animation once the
 * window has loaded.
 */
using MahApps.Metro.Controls;
using Elravo.UI.Wpf.Views.Helper;
using System.Linq;
using System.Windows;
namespace Elravo.UI.Wpf.Views
{
	public partial class BOCLogSettingErrorMessageDialogView : MetroWindow
	{
		public BOCLogSettingErrorMessageDialogView()
		{
			this.InitializeComponent();
			// This waits for Loaded so that the window's template, which holds the
			// MetroContentControl, has been applied before the lookup.
			Loaded += (s, e) =>
			{
				MetroContentControl control = this.Descendants<MetroContentControl>().FirstOrDefault();
				if (control != null)
				{
					control.TransitionsEnabled = false;
				}
			};
		}
	}
}
