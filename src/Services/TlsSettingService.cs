/*
 * On Windows versions older than 6.2, sets the process-wide ServicePointManager protocol set. It
 * tries TLS 1.0 to 1.2 first and drops to narrower sets when an assignment throws. Every log write
 * blocks until it completes.
 */
using Elravo.Common.Log;
using System;
using System.Net;

namespace Elravo.UI.Wpf.Services
{
    public class TlsSettingService
    {
        public static void SetupTlsSetting()
        {
            Version OSVersion = Environment.OSVersion.Version;

            // Version 6.2 or later (for example 6.2 or 10.0) keeps the system default protocols
            // untouched. Version 6.1 falls through to the explicit assignments below.
            if (OSVersion.Major > 6 ||
               (OSVersion.Major == 6 && OSVersion.Minor >= 2))
            {
                LogOutput.LogWriteAsync(LogOutput.Event.INFO, "Can use SystemDefault").Wait();
                return;
            }

            try
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            }
            catch (Exception e)
            {
                LogOutput.LogWriteAsync(LogOutput.Event.WARN, "Can't use TLS1.2",
                                   logArgs: LogOutput.oc(e)).Wait();

                try
                {
                    // This is the second step. If it also throws, the last step assigns TLS 1.0
                    // alone, outside any try.
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11;
                }
                catch (Exception e2)
                {
                    LogOutput.LogWriteAsync(LogOutput.Event.WARN, "Can't use TLS1.1",
                                   logArgs: LogOutput.oc(e2)).Wait();
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls;
                }
            }
        }
    }
}
