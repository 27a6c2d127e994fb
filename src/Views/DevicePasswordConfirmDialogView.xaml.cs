/*
 * Code-behind for a MahApps dialog that disables its content transition on load, focuses
 * PasswordBox after the first render, and logs a TraceView entry in MetroWindow_Loaded.
 */
using MahApps.Metro.Controls;
using Elravo.Common.Log;
using Elravo.UI.Wpf.Views.Helper;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Elravo.UI.Wpf.Views
{
	/// <summary>
	/// DevicePasswordConfirmDialogView.xaml の相互作用ロジック
	/// </summary>
	public partial class DevicePasswordConfirmDialogView : MetroWindow
	{
		public DevicePasswordConfirmDialogView()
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
			// ContentRendered fires after Loaded, once the content is drawn, so focus lands in a
			// box that is already visible.
			ContentRendered += (s, e) =>
			{
				this.PasswordBox?.Focus();
			};
		}

		private async void MetroWindow_Loaded(object sender, RoutedEventArgs e)
		{
			_ = await LogOutput.GetInstance().WriteAsync(
					LogOutput.Event.TraceView, "TraceView", 1, null, null);
		}
	}
}
