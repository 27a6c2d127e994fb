/*
 * Tests the services that query the support server against a local HttpListener. The constructor
 * registers the services in Mvx and RDI, starts the listener on a free loopback port, and points
 * the ServerSetting environment variable at it. A background loop answers every request with the
 * current answer body and status, so each test sets those fields before calling a service.
 * Clearing the variable leaves the services without a server to reach. Dispose clears the variable
 * and closes the listener.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using BolService.SSS;
using Elravo.Common.DI;
using Elravo.Common.Descriptor.Device;
using Elravo.Libraries.Common.Util;
using Elravo.UI.Core;
using Elravo.UI.Core.Services;
using Elravo.UI.Wpf.Services;
using MvvmCross.Platform;
using Xunit;

namespace Elravo.UI.Tests
{
    public class SupportServerTests : IDisposable
    {
        private readonly HttpListener server = new HttpListener();
        /// <summary>
        /// The JSON body to return. It must be set before any request arrives, because
        /// UTF8.GetBytes throws on null.
        /// </summary>
        private string answer;
        /// <summary>
        /// Defaults to 200. Tests switch it to 404 or 500 to check failed lookups.
        /// </summary>
        private HttpStatusCode status = HttpStatusCode.OK;

        public SupportServerTests()
        {
            Mvx.Initialize();
            Mvx.RegisterType<ILocalizeService, LocalizeService>();
            Mvx.RegisterType<IDataStoreService, DataStoreService>();
            Mvx.RegisterType<IFileService, FileService>();
            Mvx.RegisterType<IDisplayStringService, DisplayStringService>();
            Mvx.RegisterType<IDisplayNameService, DisplayNameService>();
            Mvx.RegisterType<IApplicationInformationService, ApplicationInformationService>();
            Mvx.RegisterType<IAppUpdateService, AppUpdateService>();
            Mvx.RegisterType<IGetMonthlyAvgCountService, GetMonthlyAvgCntService>();
            Mvx.RegisterType<IOfferingCapability, OfferingCapability>();
            Mvx.RegisterType<IOfferingCapabilityRequestService, OfferingCapabilityRequestService>();
            Mvx.RegisterType<ISettingStoreToXMLService, SettingStoreToXMLService>();
            Mvx.RegisterType<ISubscriptionService, SubscriptionService>();
            Mvx.RegisterType<ICheckUseBrYnSvcService, CheckUseBrYnSvcService>();
            RDI.RegisterType<IEncryptionService, EncryptionService>();

            // Port 0 lets the system pick a free port. The listener is stopped once the number is
            // read so HttpListener can bind that port.
            var port = new TcpListener(IPAddress.Loopback, 0);
            port.Start();
            var prefix = "http://localhost:" + ((IPEndPoint)port.LocalEndpoint).Port + "/";
            port.Stop();
            server.Prefixes.Add(prefix);
            server.Start();
            // Runs on the thread pool until the listener stops listening. GetContext blocks until
            // each request arrives.
            Task.Run(() =>
            {
                while (server.IsListening)
                {
                    var context = server.GetContext();
                    // Both fields are read per request, so changing them affects the next call
                    // only.
                    var body = Encoding.UTF8.GetBytes(answer);
                    context.Response.StatusCode = (int)status;
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }
            });
            Environment.SetEnvironmentVariable(ShenlongSupportServerService.ServerSetting, prefix);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable(ShenlongSupportServerService.ServerSetting, null);
            server.Close();
        }

        /// <summary>
        /// Builds a server answer with one service capability whose iprintscan_win requirement is
        /// the version. For example, ("BuySupplies", "99.0") makes 99.0 the minimum for that
        /// service.
        /// </summary>
        private static string Minimum(string serviceId, string version)
        {
            return "{\"Capabilities\":{\"ServiceCapabilities\":[{\"ID\":\"" + serviceId + "\",\"Parameters\":{\"Requirements\":{\"iprintscan_win\":\"" + version + "\"}}}]}}";
        }

        /// <summary>
        /// The gate compares this minimum with the app's version in CheckNeedForceUpdate, which
        /// shows its dialog through WPF and so cannot run under Mono: the lookup it rests on is
        /// tested here.
        /// </summary>
        [Fact]
        public void MinimumVersionIsLookedUpPerServiceAndAFailedLookupKeepsNoMinimum()
        {
            var service = new ForceUpdateService();

            answer = Minimum("BuySupplies", "99.0");
            // The supply button maps to BuySupplies and gets "99.0". The subscription caller finds
            // no entry for its service in the same answer and gets "0,0,0" with Succeeded.
            Assert.Equal(("99.0", ResultCode.Succeeded), service.GetMiniVersionForDistributorService("DCP-100", ForceUpdateCaller.OnClickSupplyButton).Result);
            Assert.Equal(("0,0,0", ResultCode.Succeeded), service.GetMiniVersionForDistributorService("DCP-100", ForceUpdateCaller.Subscription).Result);

            answer = Minimum("BplusService", "0.1");
            // The B-plus setup caller maps to the BplusService entry.
            Assert.Equal(("0.1", ResultCode.Succeeded), service.GetMiniVersionForDistributorService("DCP-100", ForceUpdateCaller.BplusSetup).Result);

            status = HttpStatusCode.NotFound;
            // A 404 reports ServiceNotFound with the "0,0,0" minimum.
            Assert.Equal(("0,0,0", ResultCode.ServiceNotFound), service.GetMiniVersionForDistributorService("DCP-100", ForceUpdateCaller.MyPage).Result);
            Environment.SetEnvironmentVariable(ShenlongSupportServerService.ServerSetting, null);
            // With no server configured, the lookup reports Others, again with no minimum.
            Assert.Equal(("0,0,0", ResultCode.Others), service.GetMiniVersionForDistributorService("DCP-100", ForceUpdateCaller.MyPage).Result);
        }

        [Fact]
        public void DeviceWithoutThePlanServiceIsNotOfferedThePlanFlows()
        {
            // A per-test folder for the device manager, deleted in finally.
            var folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "elravo-tests-" + Guid.NewGuid().ToString("N"));
            ApplicationService.Instance.DeviceManager = new DeviceManager(folder);
            try
            {
                var device = DeviceInfoCapability.CreateBuilder().SetModelName("Stand-in Scanner").SetUniqueId("U1").SetSerialNumber("S1").Build();
                var subscription = new SubscriptionService();
                // The answer carries only the BOL_API capability and no service capabilities, so
                // the device has BOL but no subscription service.
                answer = "{\"Capabilities\":{\"ApiCapabilities\":[{\"ID\":\"BOL_API\",\"Parameters\":{\"BaseUrl\":\"https://account.test\",\"LoginUrl\":\"https://account.test/login\",\"Version\":\"2\"}}]}}";

                // Passing null means there is no earlier information to fall back on.
                var information = subscription.GetCapability(device, null).Result;
                Assert.True(information.HasBolServiceCapability);
                Assert.False(information.HasSubscriptionServiceCapability);
                // GetCapability also stores the BOL capability on the UserAuthenticationService
                // singleton, which the finally block clears.
                Assert.Equal("https://account.test", UserAuthenticationService.Instance.BolServiceCapability.BaseUrl);

                // The account stand-in has nobody signed in, so the device is not linked and the plan is not shown.
                var context = new DeviceContext(device) { ServiceInformation = information, IsBocBolLinked = true };
                Assert.False(new ServiceVisibilityChecker().CheckBocBolLink(context).Result);
                Assert.False(context.IsBocBolLinked);
                // An unlinked device also does not enter subscription mode.
                Assert.False(new CheckSubscriptionModeService().CheckSubscriptionMode(context).Result);

                // Without the server, what the device had is kept.
                Environment.SetEnvironmentVariable(ShenlongSupportServerService.ServerSetting, null);
                // Without a server, earlier information passed in keeps its BOL capability, while
                // null yields none.
                Assert.True(subscription.GetCapability(device, information).Result.HasBolServiceCapability);
                Assert.False(subscription.GetCapability(device, null).Result.HasBolServiceCapability);
            }
            finally
            {
                // Shared singletons are reset so later tests start clean.
                ApplicationService.Instance.DeviceManager = null;
                UserAuthenticationService.Instance.BolServiceCapability = null;
                System.IO.Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void OnlineShopIsTheSuppliesPageTheSupportServerNames()
        {
            var service = new SupplyURLService(Mvx.Resolve<ILocalizeService>(), null);
            var device = DeviceInfoCapability.CreateBuilder().SetModelName("Rendatix DCP-100").SetSerialNumber("S 1").Build();
            answer = "{\"Capabilities\":{\"ServiceCapabilities\":[{\"ID\":\"BuySupplies\",\"Parameters\":{\"LinkTo\":\"https://shop.test/ink?lang=en\"}}]}}";

            Assert.Equal(OnlineShopExistenceResult.Exist, service.OnlineShopExists("DCP-100").Result);
            // The server's LinkTo URL gets the model name as prod2 and the serial number appended,
            // with spaces encoded as %20.
            Assert.Equal("https://shop.test/ink?lang=en&prod2=Rendatix%20DCP-100&serial=S%201", service.GetOnlineShopURL("DCP-100", device));
            // For another model the URL is an empty string, not null.
            Assert.Equal(string.Empty, service.GetOnlineShopURL("MFC-9", device));

            answer = Minimum("BuySupplies", "1.0");
            // An entry without LinkTo means there is no shop for the model.
            Assert.Equal(OnlineShopExistenceResult.NotExist, service.OnlineShopExists("MFC-9").Result);
            status = HttpStatusCode.InternalServerError;
            // A 500 response reports Failed rather than NotExist.
            Assert.Equal(OnlineShopExistenceResult.Failed, service.OnlineShopExists("MFC-9").Result);
        }
    }
}
