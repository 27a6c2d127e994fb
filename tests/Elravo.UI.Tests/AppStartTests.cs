using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using CommandLine;
using Elravo.Common.Descriptor.Device;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ViewModels;
using Elravo.UI.Wpf.Services;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using Xunit;

namespace Elravo.UI.Tests
{
    /// <summary> The command line as App parses it, and the start the application registers. </summary>
    public class AppStartTests
    {
        private class Options : ICommandLineOptionService
        {
            public static ICommandLineOptions Parsed;
            public ICommandLineOptions Get() => Parsed;
        }

        private class ChosenDevice : ICurrentDeviceService
        {
            public static readonly ManualResetEventSlim Chosen = new ManualResetEventSlim(false);
            public DeviceInfoCapability CurrentDevice { get; private set; }
            public void SetActionOnFileChanged(Action action) { }
            public void UpdateCurrentDevice(DeviceInfoCapability value) { CurrentDevice = value; Chosen.Set(); }
        }

        /// <summary> As App.OnStartup parses its arguments: null when they cannot be read. </summary>
        private static ICommandLineOptions Parse(params string[] args)
        {
            ICommandLineOptions options = null;
            Parser.Default.ParseArguments<Wpf.CommandLineOptions>(args).WithParsed(option => options = option);
            return options;
        }

        private static ShownPages Start(ICommandLineOptions options)
        {
            var screens = new ShownPages();
            Mvx.Initialize();
            Mvx.RegisterSingleton<IMvxViewDispatcher>(screens);
            Mvx.RegisterSingleton<IOperationRelayService>(new RelayStandIn());
            Mvx.RegisterType<INavigationService, NavigationService>();
            Mvx.RegisterType<ICommandLineOptionService, Options>();
            Mvx.RegisterType<ICurrentDeviceService, ChosenDevice>();
            Options.Parsed = options;
            new Core.App().Initialize();
            Mvx.Resolve<IMvxAppStart>().Start();
            return screens;
        }

        [Fact]
        public void TheCommandLineOpensAPageOrChoosesTheDevice()
        {
            var show = Parse("--show", "setting_cloud");
            Assert.Equal(CommandLineOptions.ScreenIDs.setting_cloud, show.Show);
            var shown = Start(show);
            Assert.Equal((nameof(InformationViewModel), (object)InformationCategory.Cloud), shown.Shown[1]);
            Assert.Equal(new[] { nameof(TopViewModel), nameof(TopViewModel) }, Start(Parse("--show", "home")).Shown.Select(s => s.Name));

            var device = Parse("--currentdevice", "Stand-in Scanner", "--interface", "usb");
            Assert.Equal(CommandLineOptions.Interfaces.usb, device.Interface);
            Assert.Single(Start(device).Shown);
            Assert.True(ChosenDevice.Chosen.Wait(TimeSpan.FromSeconds(15)));
            Assert.True(SpinWait.SpinUntil(() => ApplicationService.Instance.CurrentDevice?.ModelName == "Stand-in Scanner", TimeSpan.FromSeconds(15)));

            Assert.Null(Parse("--show", "nowhere"));
            Assert.Single(Start(null).Shown);
        }
    }
}
