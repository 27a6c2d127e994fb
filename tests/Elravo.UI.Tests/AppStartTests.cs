/*
 * Parses command lines with the WPF application's options class, as the application does at
 * startup. It then runs the core app start against a view dispatcher that records each page shown,
 * as a view-model name and a parameter. Start empties the container and registers that recorder,
 * the relay and navigation services and an options service. It then sets the parsed options,
 * initialises the core App and starts the registered IMvxAppStart, in that order. The asserts
 * check which pages a screen ID, a device choice, a bad argument and no options lead to.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommandLine;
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
        /// <summary>
        /// Mvx.RegisterType builds a new Options on every Resolve, so the parsed options sit in a
        /// static field that each instance returns.
        /// </summary>
        private class Options : ICommandLineOptionService
        {
            public static ICommandLineOptions Parsed;
            public ICommandLineOptions Get() => Parsed;
        }

        /// <summary> As App.OnStartup parses its arguments: null when they cannot be read. </summary>
        private static ICommandLineOptions Parse(params string[] args)
        {
            ICommandLineOptions options = null;
            // WithParsed runs only when parsing succeeds. On an unknown value or option, options
            // stays null.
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
            // Set before App.Initialize and Start, so any resolve of the options service during
            // startup reads these options.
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
            // --show setting_cloud records a second page: InformationViewModel with the Cloud
            // category. Something is shown first, at index 0.
            Assert.Equal((nameof(InformationViewModel), (object)InformationCategory.Cloud), shown.Shown[1]);
            // --show home records TopViewModel twice.
            Assert.Equal(new[] { nameof(TopViewModel), nameof(TopViewModel) }, Start(Parse("--show", "home")).Shown.Select(s => s.Name));

            var device = Parse("--currentdevice", "Stand-in Scanner", "--interface", "usb");
            Assert.Equal(CommandLineOptions.Interfaces.usb, device.Interface);
            // The home screen chooses the device (HomeTests)
            Assert.Same(device, Start(device).Shown.Single().Parameter);

            // setting_cloud is a valid screen ID but "nowhere" is not, so parsing fails and gives
            // null.
            Assert.Null(Parse("--show", "nowhere"));
            // With no options, as after a failed parse, startup still records one page.
            Assert.Single(Start(null).Shown);
        }
    }
}
