/*
 * Opens a modal device-information selection dialog for a given DeviceInfoCapability, owned by and
 * centered on the main window; its view model receives this service so it can close the window
 * through Dismiss.
 */
using System.Windows;
using Elravo.Common.Descriptor.Device;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ViewModels;
using Elravo.UI.Wpf.Views;

namespace Elravo.UI.Wpf.Services
{
	/// <summary>
	///     機器情報選択ダイアログの表示許可を制御するクラス。
	/// </summary>
	public class SelectDeviceInformationDialogService : ISelectDeviceInformationDialogService
	{
		private SelectDeviceInformationDialogView window;

		public void Show(DeviceInfoCapability deviceInfoCapability)
		{
			// Closes any window left from an earlier call before the field is replaced.
			Dismiss();

			window = new SelectDeviceInformationDialogView();
			var viewModel = new SelectDeviceInformationDialogViewModel(deviceInfoCapability, this);
			window.DataContext = viewModel;
			window.Owner = Application.Current.MainWindow;
			window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
			window.ShowInTaskbar = false;
			window.ShowDialog();
		}

		public void Dismiss()
		{
			if (window != null)
			{
				window.Close();
			}
		}
	}
}
