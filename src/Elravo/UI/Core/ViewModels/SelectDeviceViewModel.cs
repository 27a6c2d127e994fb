/*
 * Drives the device selection dialog. Two search-result view models collect devices, one for LAN
 * and wireless LAN and one for USB, and UnderSelectedConnectionType picks which of them is shown.
 * Choosing a device passes it to the dialog service's listener, if there is one, and then closes
 * the dialog. StopSearch halts both searches.
 */
using Elravo.Common.Descriptor.Device;
using Elravo.Common.Descriptor.Element;
using Elravo.UI.Core.Services;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// デバイス選択ダイアログ: ネットワークと USB で端末を探し、選ばれたデバイスをリスナーに渡す
    /// </summary>
    public class SelectDeviceViewModel : MvxViewModel, INetworkSearchOptionSettingDialogListener
    {
        private readonly ISelectDeviceDialogService service;
        /// <summary>
        /// Starts on Lan, so the network results are shown first.
        /// </summary>
        private ConnectionType underSelectedConnectionType = ConnectionType.Lan;

        public SelectDeviceViewModel(ISelectDeviceDialogService service)
        {
            this.service = service;
        }

        public DeviceSearchResultViewModel NetworkDeviceSearchResultViewModel { get; } =
            new DeviceSearchResultViewModel(ConnectionType.Lan, ConnectionType.WirelessLan);

        public DeviceSearchResultViewModel UsbDeviceSearchResultViewModel { get; } =
            new DeviceSearchResultViewModel(ConnectionType.Usb);

        /// <summary>表示中の接続方法 (ネットワーク / USB)</summary>
        public ConnectionType UnderSelectedConnectionType
        {
            get => underSelectedConnectionType;
            set => SetProperty(ref underSelectedConnectionType, value);
        }

        /// <summary>表示中の接続方法で何も見つからず、もう一方で見つかっていればそちらを表示する</summary>
        public void UpdateUnderSelectedConnectionTypeIfNeeded()
        {
            // Any value other than Usb, including WirelessLan, counts as the network tab.
            var shown = UnderSelectedConnectionType == ConnectionType.Usb ? UsbDeviceSearchResultViewModel : NetworkDeviceSearchResultViewModel;
            var other = shown == UsbDeviceSearchResultViewModel ? NetworkDeviceSearchResultViewModel : UsbDeviceSearchResultViewModel;
            // Switches only when the shown list is empty and the other is not. For example, USB
            // shown with 0 devices and network with 2 moves to Lan, while 0 and 0 leaves the tab
            // unchanged.
            if (shown.FoundDeviceInfoCollection.Count == 0 && other.FoundDeviceInfoCollection.Count > 0)
            {
                // The network tab is always set to Lan, never to WirelessLan.
                UnderSelectedConnectionType = other == UsbDeviceSearchResultViewModel ? ConnectionType.Usb : ConnectionType.Lan;
            }
        }

        /// <summary>デバイスを選び、リスナーに渡してダイアログを閉じる</summary>
        public IMvxCommand SelectDeviceCommand => new MvxCommand<DeviceInfoCapability>(deviceInfo =>
        {
            // With no listener the device is dropped, but the dialog still closes.
            service.GetListener()?.DeviceSelected(deviceInfo);
            service.Dismiss();
        });

        /// <summary>見つかったデバイスの情報のダイアログを開く</summary>
        public IMvxCommand ShowDeviceInformationCommand => new MvxCommand<DeviceInfoCapability>(deviceInfo =>
            Mvx.Resolve<ISelectDeviceInformationDialogService>().Show(deviceInfo));

        /// <summary>ネットワーク検索のオプション設定ダイアログを開く</summary>
        public IMvxCommand NetworkSearchOptionCommand => new MvxCommand(() =>
            Mvx.Resolve<INetworkSearchOptionSettingDialogService>().Show(this));

        /// <summary>
        /// Both searches are stopped, whichever tab is shown.
        /// </summary>
        public void StopSearch()
        {
            NetworkDeviceSearchResultViewModel.StopSearch();
            UsbDeviceSearchResultViewModel.StopSearch();
        }
    }
}
