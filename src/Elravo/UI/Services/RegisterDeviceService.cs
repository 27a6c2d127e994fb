/*
 * Sends register and unregister commands for a device to other processes over named pipes.
 * RequestCommand picks the route from the device's connection interface. USB devices go to the USB
 * control pipe with the unique ID, vendor and product IDs and serial number. Network devices go to
 * the app-control pipe with the unique ID, IP address and, if given, the display PC name. A device
 * with no connection info, or any other interface, is skipped without notice. Each call opens a
 * new pipe client and only logs the result, so failures never reach the caller.
 */
using WorkflowCommand.Common;
using AppControl.InterService;
using Elravo.Common.Descriptor.Device;
using Elravo.Common.Descriptor.Element;
using Elravo.Common.Log;
using Elravo.UI.Core.Services;
using static WorkflowCommand.Common.Definition;

namespace Elravo.UI.Services
{
    public class RegisterDeviceService : IRegisterDeviceService
    {
        /// <summary>
        /// Passed straight to each pipe client as its timeout.
        /// </summary>
        private static readonly int TIMEOUT = 5000;

        public void RegisterDevice(DeviceInfoCapability device, string displayPCName)
        {
            RequestCommand(device, CommandKind.RegisterDevice, displayPCName);
        }

        public void UnregisterDevice(DeviceInfoCapability device)
        {
            RequestCommand(device, CommandKind.UnregisterDevice);
        }

        /// <summary>
        /// Unregister passes no name, so displayPCName is null.
        /// </summary>
        private void RequestCommand(DeviceInfoCapability device, CommandKind commandKind, string displayPCName = null)
        {
            if (device?.ConnectionInfo?.Interface == ConnectionType.Usb)
            {
                RequestCommandForUSB(device, commandKind);
            }
            else if (device?.ConnectionInfo?.Interface == ConnectionType.Network)
            {
                RequestCommandForNetwork(device, commandKind, displayPCName);
            }
        }

        /// <summary>
        /// The command kind is sent as a byte, so CommandKind values must fit in 0 to 255. The
        /// display PC name is never sent for USB devices.
        /// </summary>
        private void RequestCommandForUSB(DeviceInfoCapability device, CommandKind commandKind)
        {
            Log.Debug($"USB {commandKind}");

            USBConnectionInformation information = new USBConnectionInformation();
            information.ID = device.UniqueId;
            information.VendorID = device.ConnectionInfo.VendorId;
            information.ProductID = device.ConnectionInfo.ProductId;
            information.SerialNumber = device.SerialNumber;

            var client = new AppControlNamedPipeClient(USBControlServicePluginNumber, USBControlPipeName, USBControlPipeServiceName, TIMEOUT);
            var result = client.ProcessCommandRequest<USBConnectionInformation>((byte)commandKind, information);
            Log.Debug("Result CommandRequest", result);
        }

        private void RequestCommandForNetwork(DeviceInfoCapability device, CommandKind commandKind, string displayPCName = null)
        {
            Log.Debug($"Network {commandKind}");

            NetworkConnectionInformation information = new NetworkConnectionInformation();
            information.ID = device.UniqueId;
            information.IPAddress = device.ConnectionInfo.IpAddress;
            // A null name leaves DisplayPCName at whatever the information object was created
            // with. An empty string is still sent.
            if(displayPCName!=null)
            {
                information.DisplayPCName = displayPCName;
            }

            var client = new AppControlNamedPipeClient(DeviceServicePluginNumber, AppControlPipeName, AppControlPipeServiceName, TIMEOUT);
            var result = client.ProcessCommandRequest<NetworkConnectionInformation>((byte)commandKind, information);
            Log.Debug("Result CommandRequest", result);
        }
    }
}
