/*
 * Checks that RegisterDeviceService sends a LAN registration to the network device services and a
 * USB unregistration to the USB device services. Two AppControlNamedPipeServer instances start on
 * their pipe names, each with a recording DeviceServices plugin. After the service calls, each
 * recorder must hold exactly one request whose kind and JSON content carry the device's connection
 * details. The servers are stopped in finally, so a failed assertion does not leave them running.
 */
using System.Collections.Generic;
using AppControl;
using AppControl.InterService;
using Elravo.Common.Descriptor.Device;
using Elravo.Common.Descriptor.Element;
using Elravo.UI.Services;
using Xunit;
using static WorkflowCommand.Common.Definition;

namespace Elravo.UI.Tests
{
    public class RegisterDeviceTests
    {
        /// <summary> The device services' side of the pipe: records what reaches it. </summary>
        private class DeviceServices : ServicePlugin
        {
            /// <summary>
            /// Public so the test can read it; each add is locked, since requests come in on the
            /// server's side.
            /// </summary>
            public readonly List<CommandRequest> Requests = new List<CommandRequest>();

            public override CommandResponse ProcessCommandResponse(CommandRequest request)
            {
                lock (Requests)
                {
                    Requests.Add(request);
                }
                // Replies with the request's category and kind and no content.
                return new CommandResponse { Category = request.Category, CommandKind = request.CommandKind };
            }
        }

        /// <summary>
        /// Decodes a request's content from UTF-8 and reads it as JSON of type T.
        /// </summary>
        private static T Content<T>(CommandRequest request) => CommonCommand.DeserializeFromJson<T>(CommonCommand.ConvertByteArrayToString(request.Content, CodePage.UTF8));

        [Fact]
        public void RegistrationReachesTheDeviceServicesWithTheConnection()
        {
            var network = new DeviceServices();
            var usb = new DeviceServices();
            var networkServer = new AppControlNamedPipeServer(AppControlPipeName);
            var usbServer = new AppControlNamedPipeServer(USBControlPipeName);
            // Each recorder is registered under its own pipe's plugin number before its server
            // starts.
            networkServer.RegisterServicePlugin(DeviceServicePluginNumber, network);
            usbServer.RegisterServicePlugin(USBControlServicePluginNumber, usb);
            networkServer.StartServer();
            usbServer.StartServer();
            try
            {
                var service = new RegisterDeviceService();
                var lan = DeviceInfoCapability.CreateBuilder().SetModelName("DCP-100").SetUniqueId("L1")
                    .SetConnectionInfo(DeviceConnectionInfo.CreateBuilder().SetInterface(ConnectionType.Lan).SetIpAddress("192.0.2.10").Build()).Build();
                var usbDevice = DeviceInfoCapability.CreateBuilder().SetModelName("DCP-100").SetUniqueId("U1").SetSerialNumber("S1")
                    .SetConnectionInfo(new DeviceConnectionInfo.Builder { Interface = ConnectionType.Usb, VendorId = 0x1234, ProductId = 0x0042 }.Build()).Build();

                // The lists are read right after these calls return, with no wait, so the requests
                // must have been delivered by then.
                service.RegisterDevice(lan, "Desk PC");
                service.UnregisterDevice(usbDevice);

                // The LAN request carries the unique id as ID, the IP address and the given PC
                // name.
                var registered = Assert.Single(network.Requests);
                Assert.Equal((int)CommandKind.RegisterDevice, registered.CommandKind);
                var information = Content<NetworkConnectionInformation>(registered);
                Assert.Equal("L1", information.ID);
                Assert.Equal("192.0.2.10", information.IPAddress);
                Assert.Equal("Desk PC", information.DisplayPCName);

                // The USB request identifies the device by VendorId, ProductId and serial number.
                var unregistered = Assert.Single(usb.Requests);
                Assert.Equal((int)CommandKind.UnregisterDevice, unregistered.CommandKind);
                var usbInformation = Content<USBConnectionInformation>(unregistered);
                Assert.Equal(0x1234, usbInformation.VendorID);
                Assert.Equal(0x0042, usbInformation.ProductID);
                Assert.Equal("S1", usbInformation.SerialNumber);
            }
            finally
            {
                networkServer.StopServer();
                usbServer.StopServer();
            }
        }
    }
}
