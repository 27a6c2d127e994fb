/*
 * Watches a registry key on a repeating timer and, when its number of subkeys differs from the
 * count saved in the monitor settings, checks the named Windows service. If that service is not
 * running, it logs the service status and creates a BrDeviceInfo object, which it then passes to
 * DisposeIfDisposable. The timer starts in the constructor and raises Elapsed on a thread-pool
 * thread at each interval. IsActivateRequired also saves the new count, so a later tick that sees
 * the same count does nothing. Errors during the check are logged and treated as no change.
 */
using BrYNSvcLib;
using Microsoft.Win32;
using MvvmCross.Platform.Core;
using Elravo.Common.Log;
using System;
using System.Linq;
using System.ServiceProcess;
using System.Timers;

namespace Elravo.Notifier.Wpf.Service
{
    public class BrYNSvcActivatorService
    {
        private readonly Timer _timer;
        private readonly string _serviceName = "BrYNSvc";

        private string brmfinfo_key = @"SOFTWARE\Brother\Brother MFL-Pro\BrMfInfo";

        /// <summary>
        /// pollingInterval is in milliseconds, as System.Timers.Timer expects, so the default first
        /// check runs about five seconds after construction.
        /// </summary>
        public BrYNSvcActivatorService(int pollingInterval = 5000)
        {
            _timer ??= new Timer(pollingInterval);
            _timer.Enabled = true;
            _timer.AutoReset = true;
            _timer.Elapsed += (s, e) =>
            {
                if (IsActivateRequired())
                {
                    Activate();
                }
            };
        }

        private void Activate()
        {
            using (var service = new ServiceController(_serviceName))
            {
                // A running service needs nothing more. Any other status, such as Stopped or
                // StartPending, goes on to be logged and to create the device object.
                if (service.Status == ServiceControllerStatus.Running)
                {
                    return;
                }

                Log.Information(
                    $"{_serviceName} is {service.Status}");

                var brDeviceInfo = new BrDeviceInfo();
                brDeviceInfo.DisposeIfDisposable();
            }
            return;
        }

        private bool IsActivateRequired()
        {
            // On 64-bit Windows, the 64-bit registry view is opened explicitly so that a 32-bit
            // process reads the native key instead of the redirected WOW6432Node copy.
            RegistryKey registryLocalMachineKey = Environment.Is64BitOperatingSystem ?
                RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64) :
                Registry.LocalMachine;
            // A new settings service is created on each tick, so the saved count comes fresh from
            // the XML file each time and is not kept in memory between ticks.
            MonitorSettingService monitorSettingService = new MonitorSettingService();

            try
            {
                var brmfinfoKey = registryLocalMachineKey.OpenSubKey(brmfinfo_key);

                if (brmfinfoKey != null)
                {
                    // Example: if the saved count is 2 and three subkeys now exist, the else
                    // branch saves 3 and returns true. The next tick sees 3 against 3 and returns
                    // false.
                    if (brmfinfoKey.GetSubKeyNames()
                        .Count() == monitorSettingService.DeviceCountOnBrMfInfo)
                    {
                        return false;
                    }
                    else
                    {
                        // The setter writes the settings file at once. The count is saved even if
                        // Activate later finds the service already running.
                        monitorSettingService.DeviceCountOnBrMfInfo = brmfinfoKey.GetSubKeyNames()
                        .Count();
                        return true;
                    }
                }
                return false;
            }
            catch (Exception e)
            {
                Log.Error(e.Message + " at IsActivateRequired");
                return false;
            }
        }
    }
}
