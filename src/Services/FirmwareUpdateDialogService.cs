/*
 * Runs a device firmware update from the UI and offers one to the user when it is due. UpdateAsync
 * takes a per-device lock from a static dictionary and asks for the device password on network
 * connections. It then hands off to LoadFirmwareAsync, which checks for new firmware on a pool
 * thread and either reports that none is needed, installs under a busy indicator, or shows an
 * error. The no-update and successful-install paths both clear the new-firmware flag and save the
 * device context. NotifyIfNeed asks the user whether to update, at most once per reconfirm
 * interval, and records the time of a refusal.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

using MvvmCross.Platform;

using Elravo.UI.Core.DisplayObjects;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ViewModels;
using Elravo.UI.Wpf.Views;

using Google.ProtocolBuffers;

using Elravo.Common.DI;
using Elravo.Common.Error;
using Elravo.Common.Log;
using Elravo.Libraries.Common.Umbrella;
using Elravo.Common.Descriptor.Device;
using Elravo.Common.Descriptor.Element;

namespace Elravo.UI.Wpf.Services {
	internal class FirmwareUpdateDialogService : IFirmwareUpdateDialogService, IMessageDialogListener {
		private readonly IMainThreadService _mainThreadService = Mvx.Resolve<IMainThreadService>();
		private readonly IErrorMessageService _errorMessageService = Mvx.Resolve<IErrorMessageService>();
		private readonly IDisplayStringService _displayStringService = Mvx.Resolve<IDisplayStringService>();

		/// <summary>
		/// Write-only from outside. UpdateAsync overwrites it only for network devices, so other
		/// connections reuse whatever value was last set.
		/// </summary>
		public  string Password { private get; set; }
		private ErrorDialogManager _errorDialogManager;

		public async Task<bool> UpdateAsync(DeviceInfoDisplayObject obj, bool fromService = false) {
			// One semaphore per device UniqueId, shared by every instance because the dictionary
			// is static. Entries are added on first use and are not removed here.
			var deviceLock = _deviceLocks.GetOrAdd(obj.DeviceInfo.UniqueId, _ => new SemaphoreSlim(1, 1));

			// Wait(0) tries the lock without blocking, so a second update for the same device is
			// refused and logged instead of queued.
			if (!deviceLock.Wait(0)) {
				await LogOutput.GetInstance()
					.WriteAsync(LogOutput.Event.Error, "FirmwareUpdate is already running for this device.");
				return false;
			}

			try {
				// These are kept in fields because LoadFirmwareAsync reads fromService to skip the
				// success dialog and sets HasUpdated, which is returned below.
				this.fromService = fromService;
				HasUpdated = false;
				if (obj.DeviceInfo.ConnectionInfo.Interface == ConnectionType.Network) {
					// Cancelling the password prompt ends the call with false, and the finally
					// block still releases the lock.
					if (!new DevicePasswordConfirmService().ShowDialog(DevicePasswordConfirmService.DialogType.FirmwareUpdate, obj.DeviceInfo, out var pass)) {
						return false;
					}

					Password = pass;
				}

				await LoadFirmwareAsync(obj, Password, () => { });

				// HasUpdated stays false for the no-update and error outcomes, so true means the
				// install returned ERROR_DEV_FIRMUPDATE_OK.
				return HasUpdated;
			}
			finally {
				deviceLock.Release();
			}
		}

		/// <summary>
		/// Checks and then installs on a pool thread, marshalling every dialog to the main thread
		/// synchronously. The check result picks one of three outcomes: no update needed, update
		/// needed, or any other code, which is logged and shown as an error.
		/// </summary>
		public async Task LoadFirmwareAsync(DeviceInfoDisplayObject obj, String password, Action firmwareUpdateDismiss) {
			await Task.Run(async () => {
				ILoadFirmware loadFirmware = RDI.Resolve<ILoadFirmware>();
				ElravoCoreErrorCode ret = await loadFirmware.DoCheckFirmwareUpdate(obj.DeviceInfo);

				IMessageDialogService messageDialogService = Mvx.Resolve<IMessageDialogService>();
				switch (ret) {
					case ElravoCoreErrorCode.ERROR_DEV_NO_NEED_UPDATE: {
						NoNewFirmwareMessageDialog();
						// The device is current, so the new-firmware flag is cleared in a rebuilt
						// capability, pushed into both the context and the display object, and
						// persisted.
						var deviceInfo = DeviceInfoCapability
							.CreateBuilder(obj.DeviceInfo)
							.SetIsNewFirmware(false)
							.Build();
						obj.DeviceContext.UpdateDeviceInfoCapability(deviceInfo);
						obj.DeviceInfo = deviceInfo;
						await ApplicationService.Instance.DeviceManager.SaveDeviceContextAsync(obj.DeviceContext);
					} break;
					case ElravoCoreErrorCode.ERROR_DEV_NEED_UPDATE: {
						ICircleIndicatorDialogService indicator = Mvx.Resolve<ICircleIndicatorDialogService>();
						var ret2 = ElravoCoreErrorCode.ERROR_NOT_INIT;
						// The install runs in its own task and dismisses the indicator when done,
						// which ends the Show call below.
						// Show is expected to block until Dismiss, so ret2 is read only after the
						// install task has assigned it.
						_mainThreadService.InvokeOnMainThreadSynchronously(() => {
							_ = Task.Run(async () => {
								try {
									ret2 = await loadFirmware.LoadFirmware(obj.DeviceInfo, password);
									this.HasUpdated = (ret2 == ElravoCoreErrorCode.ERROR_DEV_FIRMUPDATE_OK);
								}
								finally {
									_mainThreadService.InvokeOnMainThreadSynchronously(() => indicator.Dismiss());
								}
							});
							indicator.Show(_displayStringService.GetString("INF_FIRMUPDATE_UPDATING"), WindowStartupLocation.CenterOwner);
						});

						// ret2 still holds ERROR_NOT_INIT if the install threw before assigning
						// it, and that lands in the error branch.
						if (ret2 == ElravoCoreErrorCode.ERROR_DEV_FIRMUPDATE_OK) {
							if (!fromService) {
								_mainThreadService.InvokeOnMainThreadSynchronously(() => {
									MessageDialogButton button = new MessageDialogButton {
										Title = _displayStringService.GetString("APP_CLOSE_FUNCTION"),
										PressedAction = () => { },
									};
									messageDialogService.Show(this, MessageDialogType.INFO,
										_displayStringService.GetString("INF_FIRMUPDATE_TITLE"),
										_displayStringService.GetString("INF_FIRMUPDATE_SUCCESS_MESSAGE"),
										new List<MessageDialogButton> { button }, false);
								});
							}

							ApplicationService.Instance.IsNeedToUpdateFirmwareInfo = true;
							var deviceInfo = DeviceInfoCapability
								.CreateBuilder(obj.DeviceInfo)
								.SetIsNewFirmware(false)
								.Build();
							obj.DeviceContext.UpdateDeviceInfoCapability(deviceInfo);
							obj.DeviceInfo = deviceInfo;
							await ApplicationService.Instance.DeviceManager.SaveDeviceContextAsync(obj.DeviceContext);
						}
						else {
							await LogOutput.GetInstance().WriteAsync(LogOutput.Event.Information, "Load Firmware Error. ", 1, new ElravoErrorInfo(ret2), LogOutput.ObjectContainer(obj)).ConfigureAwait(false);
							FirmwareUpdateErrorMessageDialog(ret2, obj.DeviceInfo);
						}
					} break;
					default: {
						await LogOutput.GetInstance().WriteAsync(LogOutput.Event.Information, "Load Firmware Error. ", 1, new ElravoErrorInfo(ret), LogOutput.ObjectContainer(obj)).ConfigureAwait(false);
						FirmwareUpdateErrorMessageDialog(ret, obj.DeviceInfo);
					} break;
				}
			}).ConfigureAwait(false);
		}

		/// <summary>
		/// Closes the dialog before running the button's PressedAction, which is null or empty for
		/// every button built in this class.
		/// </summary>
		public void MessageDialogButtonSelected(IMessageDialogService dialogService, MessageDialogButton button) {
			dialogService.Dismiss();
			button.PressedAction?.Invoke();
		}

		private void NoNewFirmwareMessageDialog() {
			_mainThreadService.InvokeOnMainThreadSynchronously(() => {
				IDisplayStringService displayStringService = Mvx.Resolve<IDisplayStringService>();
				IMessageDialogService messageDialogService = Mvx.Resolve<IMessageDialogService>();
				MessageDialogButton button = new MessageDialogButton {
					Title = displayStringService.GetString("APP_CLOSE_FUNCTION"),
					PressedAction = () => { },
				};
				messageDialogService.Show(this, MessageDialogType.INFO, displayStringService.GetString("INF_FIRMUPDATE_TITLE"),
					displayStringService.GetString("INF_FIRMUPDATE_NO_NEED_UPDATE_MESSAGE"),
					new List<MessageDialogButton> { button }, false);
			});
		}

		private void FirmwareUpdateErrorMessageDialog(ElravoCoreErrorCode errorCode, DeviceInfoCapability deviceInfo) {
			_mainThreadService.InvokeOnMainThreadSynchronously(() => {
				IDisplayStringService displayStringService = Mvx.Resolve<IDisplayStringService>();
				MessageDialogButton button = new MessageDialogButton {
					Title = displayStringService.GetString("APP_CLOSE_FUNCTION"),
					PressedAction = () => { },
				};
				ShowError(_errorMessageService.FirmwareUpdateErrorInfo(errorCode, deviceInfo));
			});
		}

		private void ShowError(ErrorInfo errorInfo) {
			// The error dialog manager is created on the first error and reused for later ones.
			_errorDialogManager = _errorDialogManager ?? new ErrorDialogManager();
			_errorDialogManager.ShowError(errorInfo);
		}

		private static readonly ConcurrentDictionary<string, SemaphoreSlim> _deviceLocks = new ConcurrentDictionary<string, SemaphoreSlim>();

		/// <summary>
		/// Static, so while one notify prompt is open, NotifyIfNeed calls from any instance return
		/// without showing another.
		/// </summary>
		private static bool _IsShowingNotifyDialog = false;

		bool HasUpdated;
		private bool fromService;
		public void NotifyIfNeed(DeviceInfoDisplayObject obj) {

			DeviceContext deviceInfo = obj?.DeviceContext;

			// Skips when a prompt is already open, when there is no device context, or when the
			// context reports no firmware update.
			if (_IsShowingNotifyDialog || deviceInfo == null || !deviceInfo.IsFirmwareUpdate) {
				return;
			}
			int firmwareReconfirmInterval = ApplicationService.Instance.FeatureCustomizeSetting.FirmwareUpdateReconfirmIntervalSeconds;
			// Zero in the setting means the default of 2592000 seconds, which is 30 days of 86400
			// seconds each.
			if (firmwareReconfirmInterval == 0) {
				firmwareReconfirmInterval = 2592000; // 30日分
			}
			// Example: with the default interval and a refusal 10 days ago, now is before the
			// refusal date plus 30 days, so no prompt is shown.
			if (DateTime.Now <= deviceInfo.FirmwareUpdateRejectedDate.AddSeconds(firmwareReconfirmInterval)) {
				return;
			}

			bool isAccepted = false;

			try {
				// The finally block clears this flag even if Show throws, so later calls are not
				// shut out.
				_IsShowingNotifyDialog = true;
				Mvx.Resolve<IMessageDialogService>().Show(this, MessageDialogType.QUESTION,
					_displayStringService.GetString("INF_FIRMUPDATE_TITLE"),
					_displayStringService.GetString("INF_FIRMUPDATE_MESSAGE"),
					new List<MessageDialogButton> {
						new MessageDialogButton {
							Title = _displayStringService.GetString("INF_FIRMUPDATE_FUNCTION"),
							PressedActionAsync = async () => {
								isAccepted = true;
								await UpdateAsync(obj);
							}
						},
						new MessageDialogButton {
							Title = _displayStringService.GetString("APP_CANCEL_FUNCTION"),
						},
					},
					false);


			}
			finally {
				_IsShowingNotifyDialog = false;
			}

			// isAccepted is set only by the update button's handler. If that handler has not run
			// by the time Show returns, the refusal time is stamped and saved synchronously, which
			// restarts the reconfirm interval.
			if (!isAccepted) {
				deviceInfo.FirmwareUpdateRejectedDate = DateTime.Now;
				ApplicationService.Instance.DeviceManager.SaveDeviceContextAsync(deviceInfo).Wait();
			}
		}
	}
}
