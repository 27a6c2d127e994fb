/*
 * Opens a path through the shell with Process.Start and reports success as a bool. Any exception
 * is logged at LOG_L04 and becomes false instead of propagating.
 */
using System;
using System.Diagnostics;
using Elravo.Common.Error;
using Elravo.Common.Log;
using Elravo.UI.Core.Services;

namespace Elravo.UI.Wpf.Services
{
    public class OpenDirectoryService : IOpenDirectoryService
    {
        #region Action Methods
        public bool Open(string path)
        {
            bool result = true;

            Process process = null;
            try
            {
                // With shell execution Process.Start can return null when no new process is
                // started, which is why disposal uses the null-conditional.
                process = Process.Start(path);
            }
            catch (Exception e)
            {
                result = false;

                // Wait blocks until the log write finishes, so the entry exists before false is
                // returned.
                LogOutput.GetInstance().WriteAsync(
                    LogOutput.Event.EXCEPTION_ERROR,
                    "",
                    ElravoLogDetailClassification.LOG_L04,
                    null,
                    LogOutput.ObjectContainer(e)
                    ).Wait();
            }
            finally
            {
                process?.Dispose();
            }

            return result;
        }
        #endregion "Action Methods"
    }
}
