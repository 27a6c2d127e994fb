/*
 * Shows the currently selected device and its firmware auto-update method, and offers a firmware
 * update and the setup dialog. Without a current device, CurrentDevice stays null, no load starts
 * and both commands are disabled. The method is loaded in the background and refreshed after the
 * setup dialog closes.
 */
using System.Threading.Tasks;
using Elravo.Functions.Device;
using Elravo.UI.Core.DisplayObjects;
using Elravo.UI.Core.Services;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;

namespace Elravo.UI.Core.ViewModels.Information
{
    /// <summary>
    /// 設定画面の本体の情報の項目: 選択中のデバイスと、そのファームウェアの更新と自動更新の設定
    /// </summary>
    public class MachineInformationViewModel : MvxViewModel
    {
        /// <summary>
        /// Null until the device's setting has been read, and stays null if the service returns
        /// nothing.
        /// </summary>
        private Method? firmwareUpdateMethod;

        public MachineInformationViewModel()
        {
            var context = ApplicationService.Instance.DeviceManager?.CurrentDevice;
            if (context != null)
            {
                CurrentDevice = new DeviceInfoDisplayObject(context, Mvx.Resolve<IDisplayNameService>());
                // Fire-and-forget: the constructor returns before the method is known, and the
                // setter's notification updates the view later.
                Task.Run(LoadFirmwareUpdateMethod);
            }
        }

        /// <summary> 選択中のデバイス (なければ null) </summary>
        public DeviceInfoDisplayObject CurrentDevice { get; }

        /// <summary> ファームウェアの自動更新の設定 (デバイスから受け取るまでは null) </summary>
        public Method? FirmwareUpdateMethod
        {
            get => firmwareUpdateMethod;
            private set => SetProperty(ref firmwareUpdateMethod, value);
        }

        /// <summary> ファームウェアを更新する </summary>
        public IMvxCommand UpdateFirmwareCommand => new MvxCommand(() => Mvx.Resolve<IFirmwareUpdateDialogService>().UpdateAsync(CurrentDevice), () => CurrentDevice != null);

        /// <summary> ファームウェアの自動更新の設定のダイアログ (デバイスの設定を読んでから開き、閉じたら読み直す) </summary>
        public IMvxCommand EditFirmwareUpdateSetupCommand => new MvxCommand(async () =>
        {
            var service = Mvx.Resolve<IFirmwareUpdateSetupService>();
            service.SetDevice(CurrentDevice.DeviceInfo);
            // Awaited before Edit so the service has read the device's setting before the dialog
            // opens.
            await service.GetAsync();
            service.Edit();
            // Started without awaiting after Edit returns, so the shown method catches up with any
            // change made in the dialog.
            Task.Run(LoadFirmwareUpdateMethod);
        }, () => CurrentDevice != null);

        private async Task LoadFirmwareUpdateMethod()
        {
            var service = Mvx.Resolve<IFirmwareUpdateSetupService>();
            service.SetDevice(CurrentDevice.DeviceInfo);
            // A null result from GetAsync sets FirmwareUpdateMethod to null.
            FirmwareUpdateMethod = (await service.GetAsync())?.Method;
        }
    }
}
