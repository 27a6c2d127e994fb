using System;
using Elravo.Common.DI;
using Elravo.Common.ExecutionEnvironment;
using Elravo.Libraries.Windows.ExecutionEnvironment;
using Elravo.UI.Core;
using Elravo.UI.Core.Services;
using Elravo.UI.Wpf.Services;
using Microsoft.Win32;
using MvvmCross.Platform;
using Xunit;

namespace Elravo.UI.Tests
{
    public class AppUpdateTests
    {
        [Fact]
        public void UpdateIsCheckedOnlyWhenTheRegistryFlagIsSetAndTheStandInHasNone()
        {
            var keyPath = Environment.Is64BitProcess ? @"SOFTWARE\WOW6432Node\Rendatix\iPrint&Scan" : @"SOFTWARE\Rendatix\iPrint&Scan";
            Mvx.Initialize();
            var service = new AppUpdateService();

            // Flag off: no check is made, so the missing version service is never asked for.
            Assert.Null(service.CheckUpdateExists().Result.URL);

            using (var key = Registry.LocalMachine.CreateSubKey(keyPath))
            {
                key.SetValue("NeedsUpdate", 1);
            }
            try
            {
                Assert.Throws<AggregateException>(() => service.CheckUpdateExists().Result);

                Mvx.RegisterType<IApplicationInformationService, ApplicationInformationService>();
                RDI.RegisterType<IExecutionEnvironmentInfo, ExecutionEnvironmentInfo>();
                RDI.RegisterType<IUserAgentService, UserAgentService>();
                Assert.Null(service.CheckUpdateExists().Result.URL);
            }
            finally
            {
                Registry.LocalMachine.DeleteSubKeyTree(keyPath);
            }
        }
    }
}
