/*
 * Drives the home screen's TopViewModel through Mvx with real services registered, while dialogs
 * are replaced by small classes that answer at once. ShownPages records the pages requested and
 * serves as both view and main-thread dispatcher. The constructor saves the user's current device
 * and points ApplicationService.Instance at a DeviceManager on a per-test temp folder, and Dispose
 * restores the device and clears that shared state. The tests cover choosing a device from
 * discovery or from command-line options, opening pages from function commands, and fetching
 * service information from a local HTTP server once a device is chosen.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using CommandLine;
using Elravo.Common.Descriptor.Device;
using Elravo.Common.DI;
using Elravo.UI.Core;
using Elravo.UI.Core.DisplayObjects;
using Elravo.UI.Core.Log;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ViewModels;
using Elravo.UI.Wpf.Services;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using MvvmCross.Platform.Core;
using Xunit;

namespace Elravo.UI.Tests
{
    /// <summary> The home screen's view model with the services Setup registers (the dialogs, which are windows, stand in). </summary>
    public class HomeTests : IDisposable
    {
        /// <summary>
        /// Per-instance temp folder for the DeviceManager's history, deleted in Dispose.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "elravo-tests-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Its Shown list holds (view model name, parameter) pairs, which
        /// AFunctionsCommandOpensItsPage compares.
        /// </summary>
        private readonly ShownPages screens = new ShownPages();
        /// <summary>
        /// The user's saved current device before the test, which Dispose writes back.
        /// </summary>
        private readonly DeviceInfoCapability savedCurrentDevice;

        /// <summary> The print source dialog, where the user chooses documents. </summary>
        private class DocumentsChosen : IPrintSourceDialogService
        {
            /// <summary>
            /// Answers at once with PrintDocument, which AFunctionsCommandOpensItsPage expects as
            /// the parameter of DocumentSelectViewModel.
            /// </summary>
            public void Show(IPrintSourceDialogListener listener) => listener.PrintSourceSelected(PrintSource.PrintDocument);
            public void Dismiss() { }
            public void ItemSelected(PrintSource printSource) { }
        }

        /// <summary> The supplies dialog: no shop for the stand-in device. </summary>
        private class NoShop : IBasketInDialogService
        {
            public void Show(DeviceStatusDisplayObject deviceStatusDisplayObject, StartFrom startFrom, bool showInWindowCenter = false, string offeringId = "", Action<bool, InduceError> onOfferingCompleted = null) { }
            public void Dismiss() { }
            public bool IsSupportBasketInOrOnlineShop(DeviceInfoCapability deviceInfoCap = null) => false;
        }

        public HomeTests()
        {
            Mvx.Initialize();
            Mvx.RegisterSingleton<IMvxViewDispatcher>(screens);
            Mvx.RegisterSingleton<IMvxMainThreadDispatcher>(screens);
            Mvx.RegisterType<IDataStoreService, DataStoreService>();
            Mvx.RegisterType<IFileService, FileService>();
            Mvx.RegisterType<ISettingStoreService, SettingStoreService>();
            Mvx.RegisterType<ISettingStoreToXMLService, SettingStoreToXMLService>();
            Mvx.RegisterType<ILocalizeService, LocalizeService>();
            Mvx.RegisterType<IChangeDefaultService, ChangeDefaultService>();
            Mvx.RegisterType<IFunctionListService, FunctionListService>();
            Mvx.RegisterType<IFunctionDisplayService, FunctionDisplayService>();
            Mvx.RegisterType<IDisplayNameService, DisplayNameService>();
            Mvx.RegisterType<IDisplayStringService, DisplayStringService>();
            Mvx.RegisterType<IErrorMessageService, ErrorMessageService>();
            Mvx.RegisterType<INavigationService, NavigationService>();
            Mvx.RegisterType<ICurrentDeviceService, CurrentDeviceService>();
            Mvx.RegisterType<ICheckDeviceInfoService, CheckDeviceInfoService>();
            Mvx.RegisterType<ISubscriptionService, SubscriptionService>();
            Mvx.RegisterType<IServiceVisibilityChecker, ServiceVisibilityChecker>();
            Mvx.RegisterType<IDeviceIconService, DeviceIconService>();
            Mvx.RegisterType<IMainThreadService, MainThreadService>();
            // Setup's own (internal) firmware notice.
            Mvx.RegisterType(typeof(IFirmwareUpdateDialogService), typeof(SubscriptionService).Assembly.GetType("Elravo.UI.Wpf.Services.FirmwareUpdateDialogService"));
            Mvx.RegisterType<IPrintSourceDialogService, DocumentsChosen>();
            Mvx.RegisterType<IBasketInDialogService, NoShop>();
            // RegisterSingleton shares the one RelayStandIn instance across every resolve.
            Mvx.RegisterSingleton<IOperationRelayService>(new RelayStandIn());
            // This service goes into the RDI container, which is separate from Mvx.
            RDI.RegisterType<IFeatureCustomizeSettingService, FeatureCustomizeSettingService>();
            // Read before any test changes it, since it is the user's real saved device.
            savedCurrentDevice = Mvx.Resolve<ISettingStoreService>().LoadCurrentDevice();
            ApplicationService.Instance.DeviceManager = new DeviceManager(folder);
            // Clears any current device left by another test class, so each test starts with none
            // chosen.
            ApplicationService.Instance.CurrentDevice = null;
        }

        public void Dispose()
        {
            Mvx.Resolve<ISettingStoreService>().SaveCurrentDevice(savedCurrentDevice);
            ApplicationService.Instance.CurrentDevice = null;
            ApplicationService.Instance.DeviceManager = null;
            Directory.Delete(folder, true);
        }

        [Fact]
        public void ChoosingADeviceMakesItCurrentInBothPlacesAndListsItsFunctions()
        {
            // LoadViewModel builds the view model through Mvx, so its dependencies come from the
            // registrations above; null means no start options.
            var home = (TopViewModel)MvxViewModelLoader.LoadViewModel(new MvxViewModelRequest(typeof(TopViewModel), null));
            // Runs the discovery the home screen uses with no filters; the third tuple element is
            // discarded.
            var (found, device, _) = TopViewModel.SearchDeviceActually(TopViewModel.CreateDiscoverCondition(false, null, null), null);
            Assert.True(found);

            // Wait blocks until choosing has finished, including the saving of the device record.
            home.ChooseDevice(device).Wait();

            // The chosen device must show up in four places: the shared singleton (the same
            // instance), the manager's current context, a fresh CurrentDeviceService (so it
            // reached the setting store), and the history that a new manager reads from disk.
            Assert.Same(device, ApplicationService.Instance.CurrentDevice);
            Assert.Equal(device.UniqueId, ApplicationService.Instance.DeviceManager.CurrentDevice.DeviceInfoCapability.UniqueId);
            Assert.Equal(device.UniqueId, new CurrentDeviceService().CurrentDevice.UniqueId);
            Assert.Equal(device.UniqueId, new DeviceManager(folder).DeviceHistoryList.Single().DeviceInfoCapability.UniqueId);
            // For this device the functions are listed in the order Print, Scan, Copy.
            Assert.Equal(new[] { Function.Print, Function.Scan, Function.Copy }, home.Functions.Select(f => f.Function).ToArray());
        }

        [Fact]
        public void TheCommandLinesDeviceIsChosenAsTheHomeScreenChoosesIt()
        {
            ICommandLineOptions options = null;
            // Parses the arguments as the program's CommandLineOptions do; WithParsed runs only on
            // success, so options stay null if parsing fails.
            Parser.Default.ParseArguments<Wpf.CommandLineOptions>(new[] { "--currentdevice", "Stand-in Scanner", "--interface", "usb" }).WithParsed(option => options = option);

            // The options become the view model's start parameter, so the device named there is
            // chosen while the view model loads.
            var home = (TopViewModel)MvxViewModelLoader.LoadViewModel(new MvxViewModelRequest(typeof(TopViewModel), options));

            // Choosing runs asynchronously here, so the test polls for up to 15 seconds until Copy
            // appears before it checks the stored history.
            Assert.True(SpinWait.SpinUntil(() => home.Functions.Any(f => f.Function == Function.Copy), TimeSpan.FromSeconds(15)));
            Assert.Equal("Stand-in Scanner", new DeviceManager(folder).DeviceHistoryList.Single().DeviceInfoCapability.ModelName);
        }

        [Fact]
        public void AFunctionsCommandOpensItsPage()
        {
            var home = (TopViewModel)MvxViewModelLoader.LoadViewModel(new MvxViewModelRequest(typeof(TopViewModel), null));

            // Scan opens ScanBeforeViewModel with no parameter; Print first shows the print source
            // dialog, which DocumentsChosen answers at once.
            home.RunFunctionCommand.Execute(Function.Scan);
            home.RunFunctionCommand.Execute(Function.Print);

            Assert.Equal(new[] { (nameof(ScanBeforeViewModel), (object)null), (nameof(DocumentSelectViewModel), PrintSource.PrintDocument) }, screens.Shown);
        }

        /// <summary> The plan's introduction dialog (a window): records the device it was shown for. </summary>
        private class Introduction : ISubscriptionServiceIntroductionDialogService
        {
            /// <summary>
            /// Static so the test can read it after Mvx has built and used the dialog instance.
            /// </summary>
            public static DeviceContext ShownFor;
            public void Show(DeviceContext context, bool isSubscriptionMode) => ShownFor = context;
            public void Dismiss() { }
        }

        [Fact]
        public void ChoosingADeviceFetchesItsServicesAndIntroducesItsPlan()
        {
            // The support server stand-in asks the server the setting names: here a local answer, with every picture the same bytes.
            var port = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            port.Start();
            var prefix = "http://localhost:" + ((System.Net.IPEndPoint)port.LocalEndpoint).Port + "/";
            port.Stop();
            // One JSON body whose single service capability points its redirect page and image
            // URLs back at the local prefix.
            var answer = System.Text.Encoding.UTF8.GetBytes("{\"Capabilities\":{\"ServiceCapabilities\":[{\"ID\":\"PC_LinkToProgramRegistration2\",\"Parameters\":{"
                + "\"DefaultLanguage\":\"en\",\"ServiceTitles\":{\"en\":\"Plan\"},\"ServiceDescriptions\":{\"en\":\"Ink by post\"},\"RedirectPage\":\"" + prefix + "redirect\","
                + "\"SquareIcon\":\"" + prefix + "icon.png\",\"ServiceIntroductionIllustration\":\"" + prefix + "intro.png\","
                + "\"ServiceIntroductionTitles\":{\"en\":\"Plan\"},\"ServiceIntroductionDescriptions\":{\"en\":\"Try it\"}}}]}}");
            using (var server = new System.Net.HttpListener())
            {
                server.Prefixes.Add(prefix);
                server.Start();
                // Background loop that answers each request with the same body until the listener
                // stops.
                System.Threading.Tasks.Task.Run(() =>
                {
                    while (server.IsListening)
                    {
                        var request = server.GetContext();
                        request.Response.OutputStream.Write(answer, 0, answer.Length);
                        request.Response.Close();
                    }
                });
                // The variable named by ServerSetting points the support server client at the
                // local prefix; finally clears it because environment state outlives the test.
                Environment.SetEnvironmentVariable(BolService.SSS.ShenlongSupportServerService.ServerSetting, prefix);
                Mvx.RegisterType<ISubscriptionServiceIntroductionDialogService, Introduction>();
                // These services are registered only for this test, on top of the constructor's
                // registrations.
                Mvx.RegisterType<ICheckSubscriptionModeService, CheckSubscriptionModeService>();
                Mvx.RegisterType<ICheckUseBrYnSvcService, CheckUseBrYnSvcService>();
                try
                {
                    var home = (TopViewModel)MvxViewModelLoader.LoadViewModel(new MvxViewModelRequest(typeof(TopViewModel), null));
                    var (_, device, _) = TopViewModel.SearchDeviceActually(TopViewModel.CreateDiscoverCondition(false, null, null), null);

                    home.ChooseDevice(device).Wait();

                    var context = ApplicationService.Instance.DeviceManager.CurrentDevice;
                    // Choosing must have fetched the capabilities into the context and shown the
                    // introduction dialog for that same context.
                    Assert.True(context.ServiceInformation.HasSubscriptionServiceCapability);
                    Assert.Same(context, Introduction.ShownFor);
                }
                finally
                {
                    Environment.SetEnvironmentVariable(BolService.SSS.ShenlongSupportServerService.ServerSetting, null);
                    server.Stop();
                }
            }
        }
    }
}
