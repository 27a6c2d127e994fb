/*
 * Starts a file with arguments through Process.Start and returns whether the start succeeded. The
 * started process is not waited for. Exceptions are logged at LOG_L04, with the log write waited
 * on synchronously, and yield false.
 */
using System;
using System.Diagnostics;
using Elravo.Common.Error;
using Elravo.Common.Log;
using Elravo.UI.Core.Services;

namespace Elravo.UI.Wpf.Services
{
    public class ProcessService : IProcessService
    {
        #region Action Methods

        public bool Start(string filePath, string arguments)
        {
            bool result = true;

            Process process = null;
            try
            {
                process = Process.Start(filePath, arguments);
            }
            catch (Exception e)
            {
                result = false;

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
                // Disposing releases only this Process object; the started program keeps running.
                process?.Dispose();
            }

            return result;
        }

        #endregion "Action Methods"
    }
}
