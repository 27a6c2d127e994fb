/*
 * Code-behind for a MahApps dialog; the Loaded handler hooked in the constructor turns off the
 * transition animation of the first MetroContentControl it finds.
 */
using MahApps.Metro.Controls;
using Elravo.UI.Wpf.Views.Helper;
using System.Linq;
using System.Windows;

namespace Elravo.UI.Wpf.Views
{
	/// <summary>
	/// EULADialogView.xaml の相互作用ロジック
	/// </summary>
	public partial class EULADialogView : MetroWindow
	{
		public EULADialogView()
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
