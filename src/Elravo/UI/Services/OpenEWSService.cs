/*
 * Opens a device's built-in web pages in the browser. Each public method gets a base URL from
 * CheckDeviceAccess, adds a page path, and hands the result to the web browser service. An empty
 * base URL opens nothing. CheckDeviceAccess tries candidate addresses built by GetBaseURL,
 * checking each with a blocking GET request. GetBaseURL uses the IP address or node name for
 * network devices, switching to https for models the device table reports as Cds3. For USB devices
 * it asks an HTTP-to-USB bridge for a URL.
 */
using MvvmCross.Platform;
using Elravo.Common.Descriptor.Device;
using Elravo.Common.DI;
using Elravo.Common.Descriptor.Element;
using Elravo.Common.Error;
using Elravo.Libraries.Common.Util;
using Elravo.UI.Core.Services;
using System;
using System.Net;
using static Elravo.Common.Descriptor.Device.DeviceInfoCapability.Types;

namespace Elravo.UI.Services
{
    public class OpenEWSService : IOpenEWSService
    {
        /// <summary>
        /// When a request fails with an inner exception carrying this HResult, CheckAccess still
        /// counts the address as reachable.
        /// </summary>
        private const int HRESULT_SSL_CHECK_NG = -2146233087;

        public void Open(DeviceInfoCapability device)
        {
            var webBrowserService = Mvx.Resolve<IWebBrowserService>();
            //check address
            string strURI = CheckDeviceAccess(device);

            if (string.Equals(strURI, string.Empty) == false)
            {
                //Open EWS
                webBrowserService.Open(strURI);
            }
        }

        private bool CheckAccess(string uri)
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri);
                // Each check can block the caller for up to 3000 ms. CheckDeviceAccess runs at
                // most two checks per call.
                request.Timeout = 3000;
                request.Method = WebRequestMethods.Http.Get;

                using (var response = (HttpWebResponse)request.GetResponse())
                {
                    // GetResponse normally throws WebException for error statuses, so those reach
                    // the catch instead of this range check.
                    return (int)response.StatusCode >= 200 && (int)response.StatusCode <= 299;
                }
            }
            catch (Exception e)
            {
                return e.InnerException?.HResult == HRESULT_SSL_CHECK_NG;
            }
        }

        private string CheckDeviceAccess(DeviceInfoCapability device)
        {
            string strURI;

            strURI = GetBaseURL(device, false);

            // The first candidate is always built from the IP address. Its scheme decides whether
            // the fallback tries the node name over https, or keeps the http form of the IP
            // address.
            if (strURI.IndexOf("https://", StringComparison.Ordinal) != -1)
            {
                if (CheckAccess(strURI))
                {
                    return strURI;
                }

                // For https devices, the node-name URL is already https because the Cds3 switch
                // applies to both forms. If it also fails, the IP address over plain http is
                // returned without being checked.
                strURI = GetBaseURL(device, true);
                if (!CheckAccess(strURI))
                {
                    strURI = GetBaseURL(device, false).Replace(@"https://", @"http://");
                }
            }
            else
            {
                if (CheckAccess(strURI))
                {
                    return strURI;
                }

                // Example: http with the IP address fails, so the node name is tried over https.
                // If that fails too, the IP address over https is returned without being checked.
                // For network devices the result is therefore never empty.
                strURI = GetBaseURL(device, true).Replace(@"http://", @"https://");

                if (!CheckAccess(strURI))
                {
                    strURI = GetBaseURL(device, false).Replace(@"http://", @"https://");
                }
            }

            // The result is empty only when GetBaseURL returns empty, for example when the USB
            // bridge fails or the interface is neither Network nor USB. In that case CheckAccess
            // fails on the empty URI and every candidate stays empty.
            return strURI;
        }

        public void OpenPushScanPage(DeviceInfoCapability device)
        {
            var webBrowserService = Mvx.Resolve<IWebBrowserService>();
            //check address
            string strURI = CheckDeviceAccess(device);

            if (string.Equals(strURI, string.Empty) == false)
            {
                // The scan pages keep whatever scheme the checks chose, while the admin and
                // firmware pages below always switch to https.
                strURI += @"/scan/scantopc.html";
                //Open page with Device scan
                webBrowserService.Open(strURI);
            }

        }

        public void OpenPushScanDestinationPage(DeviceInfoCapability device)
        {
            var webBrowserService = Mvx.Resolve<IWebBrowserService>();
            //check address
            string strURI = CheckDeviceAccess(device);

            if (string.Equals(strURI, string.Empty) == false)
            {
                strURI += @"/EWS/scan/scandestination.html";
                //Open page with Device scan
                webBrowserService.Open(strURI);
            }

        }

        public void OpenAdminPage(DeviceInfoCapability device, SetupErrorType errorType)
        {
            var webBrowserService = Mvx.Resolve<IWebBrowserService>();
            //check address
            string strURI = CheckDeviceAccess(device);


            if (string.Equals(strURI, string.Empty) == false)
            {
                // Every error type forces https. Only Proxy, ConnectionError and Datetime add a
                // page path; any other type opens the site root.
                switch (errorType)
                {
                    case SetupErrorType.Proxy:
                        strURI = strURI.Replace(@"http://", @"https://");
                        strURI = strURI + @"/net/net/link_proxy.html";
                        webBrowserService.Open(strURI);
                        break;
                    case SetupErrorType.ConnectionError:
                        strURI = strURI.Replace(@"http://", @"https://");
                        // The connection flag chooses between the wired and wireless TCP/IP detail
                        // pages.
                        if (device.ConnectionInfo.IsWiredLanConnection)
                        {
                            strURI = strURI + @"/net/wired/link_tcpip_detail.html";
                        }
                        else
                        {
                            strURI = strURI + @"/net/wireless/link_tcpip_detail.html";
                        }

                        webBrowserService.Open(strURI);
                        break;
                    case SetupErrorType.Datetime:
                        strURI = strURI.Replace(@"http://", @"https://");
                        strURI = strURI + @"/admin/date.html";
                        webBrowserService.Open(strURI);
                        break;
                    default:
                        strURI = strURI.Replace(@"http://", @"https://");
                        webBrowserService.Open(strURI);
                        break;
                }
            }
        }

        public void OpenFirmwareUpdatePage(DeviceInfoCapability device)
        {
            var webBrowserService = Mvx.Resolve<IWebBrowserService>();
            //check address
            string strURI = CheckDeviceAccess(device);

            if (string.Equals(strURI, string.Empty) == false)
            {
                strURI = strURI.Replace(@"http://", @"https://");
                strURI = strURI + @"/admin/firmwareupdate.html";
                webBrowserService.Open(strURI);
            }
        }

        private string GetBaseURL(DeviceInfoCapability device, bool isNodeName)
        {
            var deviceTableService = Mvx.Resolve<IDeviceTableService>();
            var baseAddress = string.Empty;

            // Interfaces other than Network and USB leave the address empty.
            switch (device.ConnectionInfo.Interface)
            {
                case ConnectionType.Network:
                    if (isNodeName)
                    {
                        baseAddress = @"http://" + device.ConnectionInfo.NodeName;
                    }
                    else
                    {
                        baseAddress = @"http://" + device.ConnectionInfo.IpAddress;
                    }

                    // Cds3 models need https whether the address is the IP address or the node
                    // name.
                    if (deviceTableService.IsCds3(device.ModelName))
                    {
                        baseAddress = baseAddress.Replace("http://", "https://");
                    }

                    break;
                case ConnectionType.Usb:
                    // A USB device gets a URL only if it advertises TCP/IP and a bridge service is
                    // registered; otherwise the address stays empty. isNodeName has no effect
                    // here.
                    if (device.SupportedFunctionsList.Contains(SupportFunction.TcpIp) == true
                    && RDI.IsRegistered<IHttpToUsbBridgeService>())
                    {
                        IHttpToUsbBridgeService httpToUsbBridgeService =
                            RDI.Resolve<IHttpToUsbBridgeService>();


                        if (httpToUsbBridgeService.CheckConnection() == ElravoCoreErrorCode.Success)
                        {
                            (ElravoCoreErrorCode errorCode, string url) = httpToUsbBridgeService.GetUrl(device.ConnectionInfo.VendorId.ToString("x04"), device.ConnectionInfo.ProductId.ToString("x04"));
                            if (errorCode == ElravoCoreErrorCode.Success)
                            {
                                baseAddress = url;
                            }
                        }
                    }
                    break;
            }

            return baseAddress;
        }
    }
}
