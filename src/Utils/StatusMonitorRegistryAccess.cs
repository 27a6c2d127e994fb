/*
 * Grants the LocalService account inheritable read access on the current user's registration
 * container and on each of its direct subkeys. One public entry point leaves a missing container
 * alone, and the other creates it first. UnauthorizedAccessException, SecurityException and
 * IOException are passed to the caller's reportFailure callback, and work goes on where it can,
 * while any other exception propagates. The ACL edit itself can be replaced through a delegate.
 */
namespace Elravo.UI.Wpf.Utils
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Security;
    using System.Security.AccessControl;
    using System.Security.Principal;
    using Microsoft.Win32;

    public static class StatusMonitorRegistryAccess
    {
        /// <summary>
        /// Same path as LocalPrinterQueueResolver.RegistrationPath, so the keys granted here are
        /// the keys that class reads.
        /// </summary>
        private const string RegistrationPath = @"SOFTWARE\Brother\iPS\iPSDeviceInfo";

        public static void EnsureExistingRegistrationsReadable(Action<string, Exception> reportFailure)
        {
            // Does nothing when the container does not exist yet.
            EnsureReadable(Registry.CurrentUser, RegistrationPath, false, reportFailure);
        }

        public static void EnsureRegistrationReadable(Action<string, Exception> reportFailure)
        {
            // Creates the container if needed, so the grant also covers subkeys added to it later
            // through the inheritable rule.
            EnsureReadable(Registry.CurrentUser, RegistrationPath, true, reportFailure);
        }

        internal static void EnsureReadable(
            RegistryKey root,
            string path,
            bool createMissing,
            Action<string, Exception> reportFailure,
            Action<RegistryKey> grantAccess = null)
        {
            grantAccess = grantAccess ?? GrantLocalServiceReadAccess;
            RegistryKey container = null;
            try
            {
                string[] sectionNames;
                if (createMissing)
                {
                    try
                    {
                        // CreateSubKey returns a writable handle, which is later used for the
                        // container's own grant. A null result is turned into an IOException so it
                        // is reported like any other failure, and the method then goes on to
                        // enumeration with container still null.
                        container = root.CreateSubKey(path);
                        if (container == null)
                        {
                            throw new IOException("The registration container could not be created or opened.");
                        }
                    }
                    catch (Exception exception)
                    when (IsExpectedRegistryFailure(exception))
                    {
                        reportFailure(root.Name + "\\" + path, exception);
                    }
                }

                try
                {
                    using (var existing = root.OpenSubKey(path))
                    {
                        if (existing == null)
                        {
                            // In read-only mode a missing container is normal and ends the method
                            // silently.
                            if (!createMissing)
                            {
                                return;
                            }

                            // In create mode a container that still cannot be opened is reported
                            // through reportFailure.
                            throw new IOException("The registration container was not found during enumeration.");
                        }

                        sectionNames = existing.GetSubKeyNames();
                    }
                }
                catch (Exception exception) when (IsExpectedRegistryFailure(exception))
                {
                    reportFailure(root.Name + "\\" + path, exception);
                    // Without the subkey names there is nothing left to grant, so an enumeration
                    // failure ends the method.
                    return;
                }

                if (createMissing)
                {
                    // If creation failed, the container gets no grant, but its subkeys are still
                    // processed below.
                    if (container != null)
                    {
                        try
                        {
                            grantAccess(container);
                        }
                        catch (Exception exception) when (IsExpectedRegistryFailure(exception))
                        {
                            reportFailure(root.Name + "\\" + path, exception);
                        }
                    }
                }
                else
                {
                    // In read-only mode the container is opened writable, because SetAccessControl
                    // needs write access to the key.
                    TryGrantAccess(
                        root,
                        path,
                        () => root.OpenSubKey(path, true),
                        reportFailure,
                        grantAccess);
                }

                foreach (var sectionName in sectionNames)
                {
                    var sectionPath = path + "\\" + sectionName;
                    // Each subkey is opened with exactly the rights that GetAccessControl and
                    // SetAccessControl need, and it is handled on its own, so a failure on one
                    // subkey is reported and the loop goes on.
                    TryGrantAccess(
                        root,
                        sectionPath,
                        () => root.OpenSubKey(
                            sectionPath,
                            RegistryKeyPermissionCheck.ReadWriteSubTree,
                            RegistryRights.QueryValues
                                | RegistryRights.EnumerateSubKeys
                                | RegistryRights.Notify
                                | RegistryRights.ReadPermissions
                                | RegistryRights.ChangePermissions),
                        reportFailure,
                        grantAccess);
                }
            }
            finally
            {
                // The created container handle is disposed on every exit path, including the early
                // returns above.
                container?.Dispose();
            }
        }

        private static void TryGrantAccess(
            RegistryKey root,
            string path,
            Func<RegistryKey> openKey,
            Action<string, Exception> reportFailure,
            Action<RegistryKey> grantAccess)
        {
            try
            {
                using (var key = openKey())
                {
                    if (key == null)
                    {
                        // A missing key becomes an IOException so that it reaches reportFailure
                        // instead of causing a NullReferenceException in grantAccess.
                        throw new IOException("The registry key was not found while granting access.");
                    }

                    grantAccess(key);
                }
            }
            catch (Exception exception) when (IsExpectedRegistryFailure(exception))
            {
                reportFailure(root.Name + "\\" + path, exception);
            }
        }

        private static bool IsExpectedRegistryFailure(Exception exception)
        {
            // Only these three types are reported; any other exception, including one thrown by
            // grantAccess, escapes the catch and stops the remaining subkeys.
            return exception is UnauthorizedAccessException
                || exception is SecurityException
                || exception is IOException;
        }

        internal static void GrantLocalServiceReadAccess(RegistryKey key)
        {
            var localService = new SecurityIdentifier(WellKnownSidType.LocalServiceSid, null);
            var security = key.GetAccessControl();
            // Explicit and inherited rules are both checked, and the grant is skipped if some
            // Allow rule for LocalService already has ContainerInherit, no propagation flags and
            // all ExecuteKey bits. This keeps the ACL from gaining a duplicate rule on every call.
            var alreadyAllowed = security.GetAccessRules(true, true, typeof(SecurityIdentifier))
                .Cast<RegistryAccessRule>()
                .Any(rule => rule.AccessControlType == AccessControlType.Allow
                    && rule.IdentityReference.Equals(localService)
                    && (rule.InheritanceFlags & InheritanceFlags.ContainerInherit) != 0
                    && rule.PropagationFlags == PropagationFlags.None
                    && (rule.RegistryRights & RegistryRights.ExecuteKey) == RegistryRights.ExecuteKey);
            if (alreadyAllowed)
            {
                return;
            }

            // ContainerInherit makes the rule flow down to subkeys created under this key later;
            // the change takes effect only when SetAccessControl writes the updated security back.
            security.AddAccessRule(new RegistryAccessRule(
                localService,
                RegistryRights.ExecuteKey,
                InheritanceFlags.ContainerInherit,
                PropagationFlags.None,
                AccessControlType.Allow));
            key.SetAccessControl(security);
        }
    }
}
