/*
 * Lists the devices in the device manager's history and lets the user remove one or toggle its
 * monitoring. Every command changes the device contexts, then rebuilds the whole display list
 * through the Devices setter so bindings refresh. Watching is capped by
 * TopViewModel.MaxOfWatchingDevices and, when turned on, needs the status monitor to accept the
 * registration.
 */
using System.Collections.Generic;
using System.Linq;
using Elravo.Common.DI;
using Elravo.UI.Core.DisplayObjects;
using Elravo.UI.Core.Services;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;

namespace Elravo.UI.Core.ViewModels.Information
{
    /// <summary>
    /// 設定画面のデバイスの一覧の項目: 使ったことのあるデバイスと、除く、ステータスモニターで見守る
    /// </summary>
    public class DeviceListViewModel : MvxViewModel
    {
        private IList<DeviceInfoDisplayObject> devices;

        public DeviceListViewModel()
        {
            // Assigned to the field directly, so no change notification is raised during
            // construction.
            devices = LoadDevices();
        }

        /// <summary> 使ったことのあるデバイス </summary>
        public IList<DeviceInfoDisplayObject> Devices
        {
            get => devices;
            private set => SetProperty(ref devices, value);
        }

        /// <summary> デバイスの記録を除き、常駐するアプリに伝える </summary>
        public IMvxCommand DeleteDeviceCommand => new MvxCommand<DeviceInfoDisplayObject>(device =>
        {
            // Removal happens first, then the relay service is told the device's UniqueId, and the
            // list is rebuilt last so the removed device no longer appears.
            ApplicationService.Instance.DeviceManager.RemoveDeviceContext(device.DeviceContext);
            Mvx.Resolve<IOperationRelayService>().OnDeviceDeleted(device.DeviceInfo.UniqueId);
            Devices = LoadDevices();
        });

        /// <summary> 見守るかを変える (見守れるのは TopViewModel.MaxOfWatchingDevices 台まで)。見守るならステータスモニターに登録し、登録できたときだけ見守る </summary>
        public IMvxCommand WatchCommand => new MvxCommand<DeviceInfoDisplayObject>(device =>
        {
            var context = device.DeviceContext;
            var deviceManager = ApplicationService.Instance.DeviceManager;
            // Blocks only turning watching on: a device that is already watched can always be
            // turned off. When the watched count has reached the cap, the command returns without
            // saving or reloading.
            if (!context.IsWatching && deviceManager.DeviceHistoryList.Count(c => c.IsWatching) >= TopViewModel.MaxOfWatchingDevices)
            {
                return;
            }
            // 見守るのはステータスモニターが登録を受け入れたときだけ
            if (context.IsWatching || RDI.Resolve<IStatusMonitorImportService>().Register(context, false))
            {
                // Toggles off unconditionally, and toggles on only when Register returned true.
                context.IsWatching = !context.IsWatching;
            }
            // Blocks until the update completes. It also runs when registration was refused and
            // the context is unchanged.
            deviceManager.UpdateDeviceContextAsync(context).Wait();
            Devices = LoadDevices();
        });

        private static IList<DeviceInfoDisplayObject> LoadDevices()
        {
            var displayNameService = Mvx.Resolve<IDisplayNameService>();
            // A null DeviceManager gives an empty list instead of null.
            return ApplicationService.Instance.DeviceManager?.DeviceHistoryList.Select(context => new DeviceInfoDisplayObject(context, displayNameService)).ToList()
                ?? new List<DeviceInfoDisplayObject>();
        }
    }
}
