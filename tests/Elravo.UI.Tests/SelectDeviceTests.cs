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
            /// <summary>
            /// Returns itself, so the listener calls made by the view model land in Selected.
            /// </summary>
            public ISelectDeviceDialogListener GetListener() => this;
            public void Dismiss() => Dismissed = true;
            public void DeviceSelected(DeviceInfoCapability deviceInfo) => Selected.Add(deviceInfo);
        }

        [Fact]
        public void SearchShowsUsbWhenTheNetworkFindsNothingAndHandsTheChoiceOn()
        {
            // The ".invalid" top-level domain never resolves, which keeps the network search
            // empty. The finally block clears the variable again for other tests.
            Environment.SetEnvironmentVariable("ELRAVO_STANDIN_DEVICE_HOST", "no-such-host.invalid");
            try
            {
                var dialog = new Dialog();
                var viewModel = new SelectDeviceViewModel(dialog);
                viewModel.NetworkDeviceSearchResultViewModel.StartSearch();
                viewModel.UsbDeviceSearchResultViewModel.StartSearch();
                // Waits up to 5000 ms for USB to find something. The timeout result is not checked
                // here; the later Single assertion fails if nothing arrived.
                SpinWait.SpinUntil(() => viewModel.UsbDeviceSearchResultViewModel.FoundDevicePool.Count > 0, 5000);
                viewModel.StopSearch();

                // The displayed collections are still unsynced and empty at this point, so the
                // selected connection type stays Lan.
                viewModel.UpdateUnderSelectedConnectionTypeIfNeeded();
                Assert.Equal(ConnectionType.Lan, viewModel.UnderSelectedConnectionType);
                viewModel.NetworkDeviceSearchResultViewModel.SyncFoundDeviceInfoColection();
                viewModel.UsbDeviceSearchResultViewModel.SyncFoundDeviceInfoColection();
                // After both syncs only the USB collection holds a device, so the update switches
                // to Usb.
                viewModel.UpdateUnderSelectedConnectionTypeIfNeeded();
                Assert.Equal(ConnectionType.Usb, viewModel.UnderSelectedConnectionType);
                Assert.Empty(viewModel.NetworkDeviceSearchResultViewModel.FoundDeviceInfoCollection);

                var device = Assert.Single(viewModel.UsbDeviceSearchResultViewModel.FoundDeviceInfoCollection);
                // Choosing the device must both report it to the listener and close the dialog.
                viewModel.SelectDeviceCommand.Execute(device);
                Assert.Same(device, Assert.Single(dialog.Selected));
                Assert.True(dialog.Dismissed);
            }
            finally
            {
                Environment.SetEnvironmentVariable("ELRAVO_STANDIN_DEVICE_HOST", null);
            }
        }

        /// <summary>
        /// The status monitor import finds each old device again this way; the import service
        /// itself holds its windows and cannot be loaded under Mono.
        /// </summary>
        [Fact]
        public void ImportedDeviceIsFoundAgainOverItsConnection()
        {
            var usb = TopViewModel.SearchDeviceActually(TopViewModel.CreateDiscoverCondition(false, null, null), "Stand-in Scanner");
            Assert.True(usb.Item1);
            Assert.Equal(ConnectionType.Usb, usb.Item2.ConnectionInfo.Interface);
            // A model name that no device has returns not found.
            Assert.False(TopViewModel.SearchDeviceActually(TopViewModel.CreateDiscoverCondition(false, null, null), "MFC-9").Item1);

            // A LAN condition with an address finds the device at that IP.
            var lan = TopViewModel.SearchDeviceActually(TopViewModel.CreateDiscoverCondition(true, "127.0.0.1", "Desk"), null);
            Assert.True(lan.Item1);
            Assert.Equal("127.0.0.1", lan.Item2.ConnectionInfo.IpAddress);
            Assert.False(TopViewModel.SearchDeviceActually(TopViewModel.CreateDiscoverCondition(true, "192.0.2.1", null), null).Item1);
        }
    }
}
