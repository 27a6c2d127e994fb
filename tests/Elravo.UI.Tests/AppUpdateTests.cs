/*
 * Checks that AppUpdateService looks for an update only when the NeedsUpdate value is set under
 * its HKEY_LOCAL_MACHINE key. The key path is read from the service's private static field by
 * reflection, choosing the 32- or 64-bit name to match the process. The test checks with the flag
 * absent, sets it, expects a failure while the needed services are unregistered, and then
 * registers them and expects no update URL. Writing under HKEY_LOCAL_MACHINE needs a process that
 * is allowed to do so. The key tree is deleted in finally.
 */
using System;
using System.Reflection;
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
            // The key the service reads its flags from, as the service names it.
            var keyField = Environment.Is64BitProcess ? "ipsRegistryKey64" : "ipsRegistryKey32";
            // GetField gives null when no such field exists, and the call then fails with a
            // NullReferenceException before anything else runs.
            var keyPath = (string)typeof(AppUpdateService).GetField(keyField, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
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
                // Reading Result on a faulted task wraps its exception in an AggregateException.
                // Mvx.Initialize left nothing registered, so the check fails once the flag is set.
                Assert.Throws<AggregateException>(() => service.CheckUpdateExists().Result);

                Mvx.RegisterType<IApplicationInformationService, ApplicationInformationService>();
                RDI.RegisterType<IExecutionEnvironmentInfo, ExecutionEnvironmentInfo>();
                RDI.RegisterType<IUserAgentService, UserAgentService>();
                // Once these services are registered the check completes, and it still reports no
                // update URL.
                Assert.Null(service.CheckUpdateExists().Result.URL);
            }
            finally
            {
                // DeleteSubKeyTree removes the key with its NeedsUpdate value, so the flag does
                // not stay set for later runs.
                Registry.LocalMachine.DeleteSubKeyTree(keyPath);
            }
        }
    }
}
