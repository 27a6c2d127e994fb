/*
 * Reads, edits and writes a device's automatic firmware update settings. SetDevice chooses the
 * device and drops any cached settings, and GetAsync fetches them from the device status provider
 * and caches them in _setup. Edit opens a modal dialog whose view model gets this service and a
 * copy of the cached settings. Update asks for the password on network connections and writes the
 * settings under a busy indicator. It refreshes the cache on success and otherwise maps the error
 * code to a message. UploadFWAutoUpdateSettingLogIfNeeded writes the chosen method to the log in
 * the background.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows;
using Elravo.Common.DI;
using Elravo.Common.Error;
using Elravo.Common.Log;
using Elravo.Common.Descriptor.Device;
using Elravo.Common.Descriptor.Element;
using Elravo.Functions.Device;
using Elravo.Libraries.Common.Umbrella;
using Elravo.UI.Core.Log;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ViewModels;
using Elravo.UI.Wpf.Views;
using MvvmCross.Platform;

namespace Elravo.UI.Wpf.Services {
	internal class FirmwareUpdateSetupService : IFirmwareUpdateSetupService, IMessageDialogListener {
		private readonly IMainThreadService _mainThreadService = Mvx.Resolve<IMainThreadService>();
		private readonly IMessageDialogService _messageDialogService = Mvx.Resolve<IMessageDialogService>();
		private readonly IDisplayStringService _displayStringService = Mvx.Resolve<IDisplayStringService>();
		private Window window;
		private FirmwareUpdateSetup _setup;
		private DeviceInfoCapability _devInfo;
		/// <summary>
		/// Maps setup error codes to display string ids. Codes not listed here fall back to a
		/// generic internal error string in Update.
		/// </summary>
		private static Dictionary<ElravoCoreErrorCode, string> _err2msgId_table = new Dictionary<ElravoCoreErrorCode, string>() {
			{ElravoCoreErrorCode.ERROR_DEV_SETUP_SNMP, "INF_FIRMUPDATE_ERROR_SNMP"},
			{ElravoCoreErrorCode.ERROR_DEV_SETUP_BUSY, "INF_FIRMUPDATE_ERROR_BUSY"},
			{ElravoCoreErrorCode.ERROR_DEV_SETUP_INVALIDPASSWORD, "INF_FIRMUPDATE_ERROR_INVALIDPASSWORD"},
			{ElravoCoreErrorCode.ERROR_DEV_SETUP_INITIALPASSWORD, "INF_FIRMUPDATE_ERROR_INITIALPASSWORD"}
		};

		public void SetDevice(DeviceInfoCapability devInfo) {
			_devInfo = devInfo;
			// Clearing the cache keeps Edit from showing the previous device's settings until
			// GetAsync runs again.
			_setup = null;
		}

		public async Task<FirmwareUpdateSetup> GetAsync() {
			// Blocks on .Result for the provider creation, then awaits the settings request from
			// Item2. A null response leaves _setup null.
			var result = await DeviceStatusProvider2.Create(_devInfo, CultureInfo.CurrentCulture)
				.Result.Item2.GetFirmwareUpdateSetup().ConfigureAwait(false);
			_setup = result?.FirmwareUpdateSetup;
			return _setup;
		}

		public FirmwareUpdateSetup Edit() {
			// The dialog works on a copy, so cancelling leaves _setup untouched. Edit returns
			// _setup, which changes only if Update succeeded while the dialog was open.
			window = new FirmwareUpdateSetupDialogView() {
				DataContext = new FirmwareUpdateSetupDialogViewModel( this, new FirmwareUpdateSetup(_setup)),
				Owner = Application.Current.MainWindow,
				WindowStartupLocation = WindowStartupLocation.CenterOwner,
				ShowInTaskbar = false
			};
			window.ShowDialog();
			return _setup;
		}

		public bool Update(FirmwareUpdateSetup setup) {
			// Stays empty for non-network connections, which are not prompted for a password.
			String password = String.Empty;
			if (_devInfo.ConnectionInfo.Interface == ConnectionType.Network) {
				if (!new DevicePasswordConfirmService().ShowDialog(DevicePasswordConfirmService.DialogType.FirmwareUpdateSetup, _devInfo, out password)) {
					return false;
				}
			}
			var result = ElravoCoreErrorCode.ERROR_NONE;
			var indicator = Mvx.Resolve<ICircleIndicatorDialogService>();
			// The write runs off the main thread and dismisses the indicator when it finishes.
			// result is read after Show returns, which relies on Show blocking until that Dismiss.
			_ = Task.Run(async () => {
				result = await RDI.Resolve<IFirmwareUpdateSetup>().UpdateAsync(_devInfo, password, setup).ConfigureAwait(false);
				_mainThreadService.InvokeOnMainThreadSynchronously(() => indicator.Dismiss());
			});
			_mainThreadService.InvokeOnMainThreadSynchronously(() => {
				indicator.Show(_displayStringService.GetString("APP_PROCESSING_FUNCTION"), WindowStartupLocation.CenterOwner);
			});

			bool ret = (result == ElravoCoreErrorCode.ERROR_DEV_SETUP_SUCCEED);
			if (ret) {
				// A copy is cached so that later changes to the caller's object do not alter
				// _setup.
				_setup = new FirmwareUpdateSetup(setup);
				return ret;
			}
			// Example: ERROR_DEVICE_NOT_FOUND picks the USB not-found message on USB and the
			// network one otherwise. ERROR_DEV_SETUP_BUSY picks its table entry, and any other
			// code gets APP_INTERNAL_ERROR_TITLE.
			String msgId = (result == ElravoCoreErrorCode.ERROR_DEVICE_NOT_FOUND) ?
				(_devInfo.ConnectionInfo.Interface == ConnectionType.USB) ? "DEV_USB_DEVICE_NOT_FOUND_ERROR_MESSAGE" : "DEV_NETWORK_DEVICE_NOT_FOUND_ERROR_MESSAGE" :
				 _err2msgId_table.ContainsKey(result) ? _err2msgId_table[result] : "APP_INTERNAL_ERROR_TITLE";
			String msg = _displayStringService.GetString(msgId);
			_messageDialogService.Show(this, MessageDialogType.QUESTION, _displayStringService.GetString("APP_AUTOFIRMUPDATE_TITLE"), msg, new List<MessageDialogButton> {
				new MessageDialogButton { Title = _displayStringService.GetString("APP_OK_FUNCTION") },
			});

			return ret;
		}
		public void Dismiss() {
			_mainThreadService.InvokeOnMainThreadSynchronously(() => {
				window?.Close();
			});
		}

		/// <summary>
		/// Runs the action before dismissing. The single OK button shown by Update has no action.
		/// </summary>
		public void MessageDialogButtonSelected(IMessageDialogService dialogService, MessageDialogButton button) {
			button.PressedAction?.Invoke();
			dialogService.Dismiss();
		}

		public void UploadFWAutoUpdateSettingLogIfNeeded(FirmwareUpdateSetup setup) {
			DeviceInfoCapability devInfo = _devInfo;
			if (devInfo == null || setup == null) {
				return;
			}

			// Any method outside the three cases below is logged as Off.
			var method = "Off";
			switch (setup.Method) {
				case Method.OFF:
					method = "Off";
					break;

				case Method.CHECKONLY:
					method = "AutoCheck";
					break;

				case Method.AUTOUPDATE:
					method = "AutoUpdate";
					break;
			}

			var log = BFirstUtil.CreateFWAutoUpdateSettingDictionary(devInfo, method);

			// Fire-and-forget, so the caller returns without waiting for the log write or seeing
			// its failure.
			_ = Task.Run(async () => {
				await LogOutput.LogWriteAsync(log);
			});
		}
	}
}
