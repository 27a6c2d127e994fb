using System;
using System.Collections.Generic;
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
        /// <summary>Records the view models that the WPF presenter would show (by name: some hold WPF types, which Mono cannot load).</summary>
        private class ShownScreens : IMvxViewDispatcher
        {
            public readonly List<string> Shown = new List<string>();
            public readonly List<object> Parameters = new List<object>();
            public bool ShowViewModel(MvxViewModelRequest request) { Shown.Add(request.ViewModelType.Name); Parameters.Add(request.ParameterValuesObject); return true; }
            public bool RequestMainThreadAction(Action action, bool maskExceptions = true) { action(); return true; }
        }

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

        private static ShownScreens Start(ICommandLineOptions options)
        {
            var screens = new ShownScreens();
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
            Assert.Equal(new[] { nameof(TopViewModel), nameof(InformationViewModel) }, shown.Shown);
            Assert.Equal(InformationCategory.Cloud, shown.Parameters[1]);
            Assert.Equal(new[] { nameof(TopViewModel), nameof(TopViewModel) }, Start(Parse("--show", "home")).Shown);

            var device = Parse("--currentdevice", "Stand-in Scanner", "--interface", "usb");
            Assert.Equal(CommandLineOptions.Interfaces.usb, device.Interface);
            Assert.Equal(new[] { nameof(TopViewModel) }, Start(device).Shown);
            Assert.True(ChosenDevice.Chosen.Wait(TimeSpan.FromSeconds(15)));
            Assert.True(SpinWait.SpinUntil(() => ApplicationService.Instance.CurrentDevice?.ModelName == "Stand-in Scanner", TimeSpan.FromSeconds(15)));

            Assert.Null(Parse("--show", "nowhere"));
            Assert.Equal(new[] { nameof(TopViewModel) }, Start(null).Shown);
        }
    }
}
