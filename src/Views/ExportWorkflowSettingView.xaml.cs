/*
 * Code-behind for a MahApps window. A handler attached in the constructor turns off transitions on
 * the first MetroContentControl once the window loads, and MetroWindow_Loaded writes a TraceView
 * entry, ignoring the log call's result.
 */
using MahApps.Metro.Controls;
using Elravo.Common.Log;
using Elravo.UI.Wpf.Views.Helper;
using System.Linq;
using System.Windows;
namespace Elravo.UI.Wpf.Views
{
	/// <summary>
	/// ExportWorkflowSettingView.xaml の相互作用ロジック
	/// </summary>
	public partial class ExportWorkflowSettingView : MetroWindow
	{
		public ExportWorkflowSettingView()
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
