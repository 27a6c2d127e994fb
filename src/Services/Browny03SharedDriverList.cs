using System;
using System.Security.Principal;
using Microsoft.Win32;
using Elravo.Common.Log;

namespace Elravo.UI.Wpf.Services
{
    /// <summary>
    /// DriverList information that users other than the person who installed the driver can reference.
    /// Duplicates the DriverList information under HKCU to a subkey named after the SID under HKLM\SOFTWARE\Rendatix\Browny03\DriverList.
    /// Best-effort: Fails silently if the HKLM write fails.
    /// </summary>
    public static class Browny03SharedDriverList
    {
        /// <summary>
        /// Per-user data lives under this path with the user's SID and then the driver name
        /// appended, so each account writes only its own branch.
        /// </summary>
        private const string DRIVER_LIST_KEY = @"SOFTWARE\Rendatix\Browny03\DriverList";

        /// <summary>
        /// Add or update DriverList information corresponding to the SID of the current user.
        /// Has no effect if the SID cannot be retrieved.
        /// </summary>
        /// <param name="driverName">Driver name (DriverList subkey name)</param>
        /// <param name="writeValues">Registry value-setter that takes the key under the corresponding SID</param>
        public static void TryWriteDriver(string driverName, Action<RegistryKey> writeValues)
        {
            // A null or empty driver name would make the target path end at the SID key itself, so
            // both arguments are required.
            if (string.IsNullOrEmpty(driverName) || writeValues == null)
            {
                return;
            }

            string sid = GetCurrentUserSid();
            if (sid == null)
            {
                return;
            }

            try
            {
                // The 32-bit view is used for both writing and syncing, so on 64-bit Windows the
                // data sits under the WOW6432Node redirection and readers must open the same view.
                using (RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
                using (RegistryKey writeKey = baseKey.CreateSubKey($@"{DRIVER_LIST_KEY}\{sid}\{driverName}"))
                {
                    // CreateSubKey opens the key if it already exists, so repeated calls update
                    // values in place rather than failing.
                    if (writeKey != null)
                    {
                        writeValues(writeKey);
                    }
                }
            }
            catch (Exception e)
            {
                // Write failures, such as missing HKLM permission, are logged and swallowed;
                // callers never see an exception.
                LogOutput.LogWriteAsync(LogOutput.Event.CommonError, $"Skip writing shared DriverList ({driverName}) - {e.Message}");
            }
        }

        /// <summary>
        /// Set a string value in the shared DriverList corresponding to the SID of the current user.
        /// </summary>
        public static void TrySetValue(string driverName, string valueName, object value)
        {
            TryWriteDriver(driverName, key => key.SetValue(valueName, value));
        }

        /// <summary>
        /// Copy the HKCU DriverList information to the shared DriverList under the SID of the current user.
        /// For driver information not written via this class (on old versions).
        /// </summary>
        public static void SyncFromCurrentUser()
        {
            try
            {
                string sid = GetCurrentUserSid();
                if (sid == null)
                {
                    return;
                }

                using (RegistryKey src = Registry.CurrentUser.OpenSubKey(DRIVER_LIST_KEY))
                {
                    if (src == null)
                    {
                        return;
                    }

                    using (RegistryKey dest = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
                    {
                        // Drivers already present in the shared list are skipped, so values
                        // written through TryWriteDriver are never overwritten by older HKCU data.
                        foreach (string driverName in src.GetSubKeyNames())
                        {
                            using (RegistryKey existing = dest.OpenSubKey($@"{DRIVER_LIST_KEY}\{sid}\{driverName}"))
                            {
                                if (existing != null)
                                {
                                    continue;
                                }
                            }

                            // A subkey listed above can vanish before it is opened; such entries
                            // are skipped.
                            using (RegistryKey source = src.OpenSubKey(driverName))
                            {
                                if (source == null)
                                {
                                    continue;
                                }

                                LogOutput.LogWriteAsync(LogOutput.Event.CommonError, $"Sync driver info to shared DriverList ({driverName})");
                                // The source key is still open here because TryWriteDriver invokes
                                // the delegate synchronously inside this using block.
                                TryWriteDriver(driverName, key =>
                                {
                                    foreach (string valueName in source.GetValueNames())
                                    {
                                        // Raw values and their original kinds are copied so
                                        // expandable strings keep their unexpanded %VAR% text
                                        // instead of this user's expansion.
                                        key.SetValue(
                                            valueName,
                                            source.GetValue(valueName, null, RegistryValueOptions.DoNotExpandEnvironmentNames),
                                            source.GetValueKind(valueName));
                                    }
                                });
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogOutput.LogWriteAsync(LogOutput.Event.ProhibitError, $"Exception - {e.Message}", e);
            }
        }

        private static string GetCurrentUserSid()
        {
            try
            {
                using (WindowsIdentity identity = WindowsIdentity.GetCurrent())
                {
                    // Returns null when the token has no user SID, and callers treat that as "do
                    // nothing".
                    return identity.User?.Value;
                }
            }
            catch (Exception e)
            {
                LogOutput.LogWriteAsync(LogOutput.Event.CommonError, $"Failed to get current user SID - {e.Message}");
                return null;
            }
        }
    }
}
