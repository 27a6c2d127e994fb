/*
 * Reports whether at least one process with the stored name is running on the local machine.
 */
using System;
using System.Diagnostics;
using System.Linq;

namespace Elravo.UI.Wpf.Services
{
    static class IPSMonitorCheckService
    {
        private static string IPSMonitorName = "iPSMonitor";

        // iPSMonitorが起動されているか
        public static bool IsThere()
        {
            // The name is matched without its ".exe" extension, and any number of instances counts
            // as running.
            if (Process.GetProcessesByName(IPSMonitorName).Count() > 0)
            {
                return true;
            }
            return false;
        }
    }
}
