/*
 * Creates named pipe servers whose ACL lets the LocalService account read and write and gives the
 * process's own account full control, then wraps each stream in an adaptor for the inter-service
 * layer. Any failure is logged, the log write is waited on, and the exception is rethrown to the
 * caller.
 */
using System;
using System.IO.Pipes;
using System.Security.AccessControl;
using System.Security.Principal;
using Elravo.Common.Log;

namespace Elravo.UI.Wpf.Services
{
    /// <summary>
    /// NamedPipeServerStreamFactory for UI process running under LocalService.
    /// Grants access rights to the LocalService SID (S-1-5-19) and the account
    /// running the process.
    /// </summary>
    public class LocalServiceNamedPipeServerFactory : AppControl.InterService.Interface.INamedPipeServerStreamFactory
    {
        private const int BufferSize = 4096;

        /// <inheritdoc/>
        public AppControl.InterService.Interface.INamedPipeServerStreamAdaptor CreateServer(
            string pipeName, PipeDirection direction, int maxNumber, PipeTransmissionMode mode, PipeOptions option)
        {
            try
            {
                // A new PipeSecurity starts with no access rules, so the two rules added below are
                // the only grants it carries.
                PipeSecurity security = new PipeSecurity();
                security.AddAccessRule(new PipeAccessRule(
                    new SecurityIdentifier(WellKnownSidType.LocalServiceSid, null),
                    PipeAccessRights.ReadWrite,
                    AccessControlType.Allow));

                WindowsIdentity identity = WindowsIdentity.GetCurrent();
                // When the current identity has no User SID, the pipe carries only the
                // LocalService rule.
                if (identity.User != null)
                {
                    security.AddAccessRule(new PipeAccessRule(
                        identity.User, PipeAccessRights.FullControl, AccessControlType.Allow));
                }

                // BufferSize of 4096 is used for both the inbound and outbound buffers.
                return new AppControl.WinDesktop.Impl.NamedPipeServerStreamAdaptor(
                    new NamedPipeServerStream(pipeName, direction, maxNumber, mode, option, BufferSize, BufferSize, security));
            }
            catch (IdentityNotMappedException e)
            {
                // Wait blocks until the log write finishes, so the entry is complete before the
                // exception is rethrown.
                LogOutput.LogWriteAsync(
                    LogOutput.Event.ProhibitError,
                    $"Failed to build ACL for pipe '{pipeName}'. UnmappedIdentities = {e.UnmappedIdentities}",
                    e).Wait();
                throw;
            }
            catch (Exception e)
            {
                LogOutput.LogWriteAsync(
                    LogOutput.Event.ProhibitError,
                    $"Failed to create pipe server '{pipeName}'.",
                    e).Wait();
                throw;
            }
        }
    }
}
