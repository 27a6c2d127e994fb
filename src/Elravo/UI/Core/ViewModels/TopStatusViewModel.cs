/*
 * Keeps the device part of the top screen: the history of used devices, the selected one, its icon
 * and status code, and the buttons for status and the device's web page. Refresh rebuilds all of
 * this from ApplicationService's current device and device manager, and queries the device for
 * status only when ApplicationService says to. Choosing another device in the list calls
 * TopViewModel.ChooseDevice, which ends by awaiting Refresh, so Refresh writes the selected
 * device's backing field directly to avoid starting another choice. The static
 * DeviceStatusDisplayObject is shared, and TopViewModel reads it when opening the supplies dialog.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Elravo.Common.DI;
using Elravo.Functions.Device;
using Elravo.UI.Core.DisplayObjects;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ValueObjects;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// Top 画面のデバイスの状態: 使ったことのあるデバイスからの選択、選択中のデバイスのアイコンと状態、状態と Web ページのボタン
    /// </summary>
    public class TopStatusViewModel : MvxViewModel
    {
        /// <summary>
        /// The owning screen; the SelectedDevice setter goes through it to choose a device.
        /// </summary>
        private readonly TopViewModel top;
        private readonly IFunctionDisplayService functionDisplayService;
        private IList<DeviceInfoDisplayObject> devices = new List<DeviceInfoDisplayObject>();
        private DeviceInfoDisplayObject selectedDevice;
        private string deviceIconPath;
        private string statusCode;

        public TopStatusViewModel(TopViewModel top, IFunctionDisplayService functionDisplayService)
        {
            this.top = top;
            this.functionDisplayService = functionDisplayService;
        }

        /// <summary> 選択中のデバイスの状態(まだ受け取っていなければ null) </summary>
        public static DeviceStatusDisplayObject DeviceStatusDisplayObject { get; set; }

        /// <summary> 使ったことのあるデバイス </summary>
        public IList<DeviceInfoDisplayObject> Devices
        {
            get => devices;
            private set => SetProperty(ref devices, value);
        }

        /// <summary> 選択中のデバイス (一覧から別のデバイスを選ぶと、そのデバイスを選ぶ) </summary>
        public DeviceInfoDisplayObject SelectedDevice
        {
            get => selectedDevice;
            set
            {
                // Worked out before the field changes. A null value, or the device that is already
                // current, only updates the field. The check uses != on the DeviceInfo objects.
                var isChanged = value != null && value.DeviceInfo != ApplicationService.Instance.CurrentDevice;
                SetProperty(ref selectedDevice, value);
                if (isChanged)
                {
                    // Runs on the thread pool and is not awaited, so the setter returns at once
                    // and failures inside ChooseDevice do not reach the caller.
                    Task.Run(() => top.ChooseDevice(value.DeviceInfo));
                }
            }
        }

        /// <summary> 選択中のデバイスのアイコンの場所 </summary>
        public string DeviceIconPath
        {
            get => deviceIconPath;
            private set => SetProperty(ref deviceIconPath, value);
        }

        /// <summary> デバイスが知らせた状態のコード (受け取れなければ空) </summary>
        public string StatusCode
        {
            get => statusCode;
            private set => SetProperty(ref statusCode, value);
        }

        /// <summary> 状態のボタンの名前 </summary>
        public string ShowStatusTitle => functionDisplayService.GetDisplayName(Function.InkStatus);

        /// <summary> Web ページのボタンの名前 </summary>
        public string OpenDeviceWebPageTitle => functionDisplayService.GetDisplayName(Function.EWS);

        /// <summary> Web ページのボタンの説明 (デバイスの種類の設定ページ) </summary>
        public string OpenDeviceWebPageToolTip => ApplicationService.Instance.CurrentDevice == null ? string.Empty
            : Mvx.Resolve<IDisplayNameService>().GetMachineSettingButtonTitle(ApplicationService.Instance.CurrentDevice.Category);

        /// <summary> 選択中のデバイスの状態のダイアログを開く </summary>
        public IMvxCommand ShowStatusCommand => new MvxCommand(() => RDI.Resolve<IStatusInformationDialogService>().Show(DeviceStatusDisplayObject));

        /// <summary> 選択中のデバイスの Web ページを開く </summary>
        public IMvxCommand OpenDeviceWebPageCommand => new MvxCommand(() => Mvx.Resolve<IOpenEWSService>().Open(ApplicationService.Instance.CurrentDevice), () => ApplicationService.Instance.CurrentDevice != null);

        /// <summary>
        /// 選び直す: デバイスの一覧とアイコンを新しくし、状態を問い合わせるデバイスならその状態を受け取る
        /// </summary>
        public async Task Refresh()
        {
            var deviceManager = ApplicationService.Instance.DeviceManager;
            var deviceInfo = ApplicationService.Instance.CurrentDevice;
            var displayNameService = Mvx.Resolve<IDisplayNameService>();
            // A missing device manager gives an empty list rather than null.
            Devices = deviceManager?.DeviceHistoryList.Select(context => new DeviceInfoDisplayObject(context, displayNameService)).ToList() ?? new List<DeviceInfoDisplayObject>();
            // Matched on both UniqueId and ModelName; with no current device or no match in the
            // history, nothing is selected. The field is set directly to bypass the SelectedDevice
            // setter, which would choose the device again.
            selectedDevice = Devices.FirstOrDefault(d => d.DeviceInfo.UniqueId == deviceInfo?.UniqueId && d.DeviceInfo.ModelName == deviceInfo?.ModelName);
            // Raised by hand because the setter was bypassed; the tooltip also depends on the
            // current device.
            RaisePropertyChanged(nameof(SelectedDevice));
            RaisePropertyChanged(nameof(OpenDeviceWebPageToolTip));

            var deviceIconService = Mvx.Resolve<IDeviceIconService>();
            if (deviceInfo == null)
            {
                // With no current device, a placeholder icon is shown.
                DeviceIconPath = deviceIconService.GetNoSelectedDeviceIcon();
            }
            else
            {
                // The path is assigned inside the callback rather than taken from a return value.
                deviceIconService.GetDeviceIcon(deviceInfo, Mvx.Resolve<IDataStoreService>().GetDeviceDirectory(), path => DeviceIconPath = path);
            }

            DeviceStatus deviceStatus = null;
            // When the device is not to be queried, deviceStatus stays null and the device is
            // reported as offline below.
            if (ApplicationService.Instance.ShouldGetDeviceStatus(deviceInfo))
            {
                var (errorCode, provider) = await DeviceStatusProvider2.Create(deviceInfo, CultureInfo.CurrentCulture);
                // The using block disposes the provider once the status has been read.
                using (provider)
                {
                    // A null response gives a null status rather than an exception.
                    deviceStatus = (await provider.GetDeviceStatus(true))?.DeviceStatus;
                }
            }
            // The shared status service is cleared whenever no status arrived, so no status from
            // an earlier device is left in it.
            ApplicationService.Instance.DeviceStatusService = deviceStatus == null ? null : new DeviceStatusService { DeviceInfo = deviceInfo, DeviceStatus = deviceStatus };
            // Null when there is no current device. Otherwise the status is Online exactly when a
            // status arrived and Offline in every other case, including devices that were not
            // queried.
            DeviceStatusDisplayObject = deviceInfo == null ? null : new DeviceStatusDisplayObject
            {
                CurrentDevice = new DeviceInfoDisplayObject(deviceManager.CurrentDevice, displayNameService),
                DeviceStatus = deviceStatus,
                StatusType = deviceStatus == null ? DeviceStatusType.Offline : DeviceStatusType.Online,
            };
            // An empty string, never null, when no status arrived.
            StatusCode = deviceStatus?.StatusCode ?? string.Empty;
        }
    }
}
