using System;
using System.Collections.Generic;
using System.Threading;
using Elravo.Common.Descriptor.Device;
using Elravo.Common.Descriptor.Element;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ViewModels;
using Xunit;

namespace Elravo.UI.Tests
{
    public class SelectDeviceTests
    {
        /// <summary>Records the chosen device and whether the dialog was closed.</summary>
        private class Dialog : ISelectDeviceDialogService, ISelectDeviceDialogListener
        {
            public readonly List<DeviceInfoCapability> Selected = new List<DeviceInfoCapability>();
            public bool Dismissed;
            public void Show(ISelectDeviceDialogListener listener) { }
            public ISelectDeviceDialogListener GetListener() => this;
            public void Dismiss() => Dismissed = true;
            public void DeviceSelected(DeviceInfoCapability deviceInfo) => Selected.Add(deviceInfo);
        }

        [Fact]
        public void SearchShowsUsbWhenTheNetworkFindsNothingAndHandsTheChoiceOn()
        {
            Environment.SetEnvironmentVariable("ELRAVO_STANDIN_DEVICE_HOST", "no-such-host.invalid");
            try
            {
                var dialog = new Dialog();
                var viewModel = new SelectDeviceViewModel(dialog);
                viewModel.NetworkDeviceSearchResultViewModel.StartSearch();
                viewModel.UsbDeviceSearchResultViewModel.StartSearch();
                SpinWait.SpinUntil(() => viewModel.UsbDeviceSearchResultViewModel.FoundDevicePool.Count > 0, 5000);
                viewModel.StopSearch();

                viewModel.UpdateUnderSelectedConnectionTypeIfNeeded();
                Assert.Equal(ConnectionType.Lan, viewModel.UnderSelectedConnectionType);
                viewModel.NetworkDeviceSearchResultViewModel.SyncFoundDeviceInfoColection();
                viewModel.UsbDeviceSearchResultViewModel.SyncFoundDeviceInfoColection();
                viewModel.UpdateUnderSelectedConnectionTypeIfNeeded();
                Assert.Equal(ConnectionType.Usb, viewModel.UnderSelectedConnectionType);
                Assert.Empty(viewModel.NetworkDeviceSearchResultViewModel.FoundDeviceInfoCollection);

                var device = Assert.Single(viewModel.UsbDeviceSearchResultViewModel.FoundDeviceInfoCollection);
                viewModel.SelectDeviceCommand.Execute(device);
                Assert.Same(device, Assert.Single(dialog.Selected));
                Assert.True(dialog.Dismissed);
            }
            finally
            {
                Environment.SetEnvironmentVariable("ELRAVO_STANDIN_DEVICE_HOST", null);
            }
        }
    }
}
