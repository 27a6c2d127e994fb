/*
 * Reports facts about the machine and the current user. Version numbers come from
 * Environment.OSVersion, the server/client type from the shlwapi IsOS export, bitness from the
 * operating system, the proxy from system settings, and the user name from the current Windows
 * identity. The methods keep no state and do not call one another.
 */
using System;
using System.Net;
using Env = Elravo.UI.Core.Services;
using System.Runtime.InteropServices;
using System.Security.Principal;

namespace Elravo.UI.Wpf.Services
{
    /// <summary>
    /// Environment Info Service
    /// </summary>
    public class EnvironmentService : Env.IEnvironmentService
    {
        /// <summary>
        /// Imported by ordinal through EntryPoint "#437" rather than by function name.
        /// </summary>
        [DllImport("shlwapi.dll", SetLastError = true, EntryPoint = "#437")]
        private static extern bool IsOS(int os);

        //
        //  Used in IsOS()
        //
        private const int OS_ANYSERVER = 29;

        /// <inheritdoc />
        public IWebProxy GetWebProxy()
        {
            var proxy = WebRequest.GetSystemWebProxy();
            // Attaching the default network credentials lets the proxy authenticate as the
            // logged-on user.
            proxy.Credentials = CredentialCache.DefaultNetworkCredentials;
            return proxy;
        }

        /// <inheritdoc />
        public int GetPlatformMajorVersion()
        {
            return Environment.OSVersion.Version.Major;
        }

        /// <inheritdoc />
        public int GetPlatformMinorVersion()
        {
            return Environment.OSVersion.Version.Minor;
        }

        /// <inheritdoc />
        public Env.PlatformType GetPlatformType()
        {
            // A true result for OS_ANYSERVER maps to SERVER; false maps to CLIENT.
            if (IsOS(OS_ANYSERVER))
            {
                return Env.PlatformType.SERVER;
            }
            else
            {
                return Env.PlatformType.CLIENT;
            }
        }

        /// <inheritdoc />
        public Env.ArchitectureType GetArchitectureType()
        {
            // Reflects the operating system, not the bitness of this process.
            if (Environment.Is64BitOperatingSystem)
            {
                return Env.ArchitectureType.OS64BIT;
            }
            else
            {
                return Env.ArchitectureType.OS32BIT;
            }
        }

        /// <inheritdoc />
        public string GetUserName()
        {
            string userName = WindowsIdentity.GetCurrent().Name;
            if (!userName.Contains(@"\"))
            {
                return userName;
            }

            return userName.Split('\\')[1];
        }
    }
}
