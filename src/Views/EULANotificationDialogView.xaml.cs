/*
 * Code-behind for a MahApps dialog whose only behaviour is switching off the first
 * MetroContentControl's transition animation once the window has loaded.
 */
using MahApps.Metro.Controls;
using Elravo.UI.Wpf.Views.Helper;
using System.Linq;
using System.Windows;
namespace Elravo.UI.Wpf.Views
{
	public partial class EULANotificationDialogView : MetroWindow
	{
		public EULANotificationDialogView()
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
	}
}
