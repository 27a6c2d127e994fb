/*
 * Composes a User-Agent string from an OS label read from the registry and the version of the
 * assembly holding this class, then gives that string to two service settings objects.
 */
using System;
using System.Reflection;
using Microsoft.Win32;

namespace Elravo.UI.Wpf.Services
{
    /// <summary>
    /// Builds User-Agent information
    /// e.g. Vendor/BIL OS/Windows(10 22H2) Application/iPrint&amp;ScanWindows(17.1.0.57)
    /// </summary>
    public static class BolUserAgentBuilder
    {
        /// <summary>
        /// Builds the string once so both settings objects receive an identical value.
        /// </summary>
        public static void Apply()
        {
            string ua = Build();
            BolService.BolServiceSettings.UserAgent = ua;
            OfferingService.OfferingServiceSettings.UserAgent = ua;
        }

        private static string Build()
        {
            Version v = typeof(BolUserAgentBuilder).Assembly.GetName().Version;
            return $"Vendor/BIL OS/{GetOsName()} Application/iPrint&ScanWindows({v})";
        }

        private static string GetOsName()
        {
            try
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion"))
                {
                    if (key != null)
                    {
                        string build = key.GetValue("CurrentBuild") as string;
                        string version = key.GetValue("DisplayVersion") as string;
                        if (int.TryParse(build, out int buildNum))
                        {
                            // Builds at or above 22000 are labelled 11 and lower ones 10; for
                            // example, CurrentBuild 22631 with DisplayVersion 23H2 gives
                            // Windows(11 23H2).
                            string os = buildNum >= 22000 ? "11" : "10";
                            return !string.IsNullOrEmpty(version) ? $"Windows({os} {version})" : $"Windows({os})";
                        }
                    }
                }
            }
            catch
            {
            }
            // Reached when the key is missing, CurrentBuild does not parse as an integer, or the
            // registry read throws.
            return "Windows";
        }
    }
}
