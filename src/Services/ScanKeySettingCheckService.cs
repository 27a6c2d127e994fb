/*
 * Checks whether the connected scanner's scan key is tied to a handler application by asking an
 * image-class registry search service resolved from the container. The connection type picks the
 * search. A network device is looked up by IP address with a fixed application name, ignoring
 * scanKeyApp, and a USB device by vendor and product ID with the caller's scanKeyApp. A missing
 * service, any other connection type or any exception yields false.
 */
using System;
using Elravo.Common.DI;
using Elravo.UI.Core.Services;
using Elravo.Common.Descriptor.Element;
using Elravo.Common.Log;

namespace Elravo.UI.Wpf.Services
{
    internal class ScanKeySettingCheckService : IScanKeySettingCheckService
    {
        public bool IsScanKeySettingValid(DeviceContext context, string scanKeyApp)
        {
            try
            {
                if (RDI.IsRegistered<IImageClassRegistrySearchService>())
                {
                    IImageClassRegistrySearchService imageClassRegistrySearchService =
                        RDI.Resolve<IImageClassRegistrySearchService>();

                    // The logger is installed again on every call. Level 0 is written as 1 and
                    // every other level as 8. The log task is not awaited, and anything thrown
                    // while starting it is swallowed, so logging cannot end the search.
                    imageClassRegistrySearchService.SetLogger(
                        (loglevel, message, args) =>
                        {
                            try
                            {
                                LogOutput.LogWriteAsync(
                                    LogOutput.Event.UIOperation,
                                    message,
                                    (uint)(loglevel == 0 ? 1 : 8),
                                    null,
                                    args,
                                    "",
                                    "",
                                    "",
                                    0,
                                    0).ConfigureAwait(false);
                            }
                            catch
                            {
                            }
                        });
                    switch (context.DeviceInfoCapability.ConnectionInfo.Interface)
                    {
                        case ConnectionType.Tcpip:
                            return imageClassRegistrySearchService.SearchScanKeyHandlerAppByIP(
                                context.DeviceInfoCapability.ConnectionInfo.IpAddress, "iPSMonitor.exe");

                        case ConnectionType.Usb:
                            return imageClassRegistrySearchService.SearchScanKeyHandlerAppByVidPid(
                                context.DeviceInfoCapability.ConnectionInfo.VendorId,
                                context.DeviceInfoCapability.ConnectionInfo.ProductId,
                                scanKeyApp);
                        default:
                            return false;
                    }
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
