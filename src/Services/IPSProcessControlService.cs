/*
 * Starts, closes, kills and checks for two companion processes, a desktop executable and a monitor
 * executable, whose paths are built relative to the running assembly. Public methods only choose a
 * file name or path and hand it to private helpers. Start launches through Process and returns the
 * new pid, or 0 on failure. Close, Kill and TerminateProcessByFilename find their target pid with
 * a WMI scan of Win32_Process. IsProcessRunning matches process names instead. The helpers block
 * on the async logger with Wait, so everything except Start runs synchronously on the caller's
 * thread.
 */
using Elravo.Common.Log;
using Elravo.UI.Core.Services;
using System;
using System.Diagnostics;
using System.IO;
using System.Management;
using System.Reflection;
using System.Threading.Tasks;
using static Elravo.Common.Log.LogOutput;

namespace Elravo.UI.Wpf.Services
{
    public class IPSProcessControlService : IIPSProcessControlService
    {
        private readonly string executableIPSDesktopExeName = "Brother iPrint&Scan.exe";
        private readonly string executableIPSMonitorExeName = "iPSMonitor.exe";
        /// <summary>
        /// Launch flag for the monitor; StartMonitorFromDesktop always adds it, and
        /// GetFromDesktopArgs exposes it to callers.
        /// </summary>
        private readonly string _fromDesktopArg = "--WakeFromDesktop";

        /// <summary>
        /// プロセスを開始する
        /// </summary>
        /// <param name="processFileNameFullPath"></param>
        private async Task<int>Start(string processFileNameFullPath, string args)
        {
            try
            {
                await LogOutput.LogWriteAsync(Event.Operation, "In IPSProcessContorlService.Start " + processFileNameFullPath + " - " + args).ConfigureAwait(false);
                // Disposing the Process object only releases the handle; the started program keeps
                // running, and its Id is read before disposal.
                using (var process = new Process())
                {
                    // With UseShellExecute off, the path must name an executable that is launched
                    // directly, not a document or verb.
                    process.StartInfo.UseShellExecute = false;
                    process.StartInfo.FileName = processFileNameFullPath;
                    process.StartInfo.Arguments = args;
                    process.Start();
                    return process.Id;
                }
            }
            catch(Exception ex)
            {
                await LogOutput.LogWriteAsync(Event.Critical, ex.ToString() ?? "", 8u).ConfigureAwait(false);
                // 0 is the failure value callers receive instead of an exception.
                return 0;
            }
        }

        /// <summary>
        /// Unlike Close, nothing here is caught, so an exception from GetProcessById or Kill
        /// reaches the caller; when no process matches, it does nothing.
        /// </summary>
        private void Kill(string processFileName)
        {
            LogOutput.LogWriteAsync(Event.Operation, "In IPSProcessControlService.Kill " + processFileName).Wait();
            // プロセスを強制終了するだけ
            int? pid = GetProcessIdFromFileName(processFileName);
            if (pid != null)
            {
                var proc = Process.GetProcessById((int)pid);
                proc.Kill();
            }
        }

        private bool Close(string processFileName)
        {
            try
            {
                LogOutput.LogWriteAsync(Event.Operation, "In IPSProcessControlService.Close " + processFileName).Wait();
                int? pid = GetProcessIdFromFileName(processFileName);
                if (pid != null)
                {
                    var proc = Process.GetProcessById((int)pid);
                    // CloseMainWindow only asks the process to close its main window and returns
                    // at once, so the loop below polls for the exit.
                    proc.CloseMainWindow();
                }
                else
                {
                    return false;
                }

                // Polling counter: each pass waits one second, then pre-increments; on the 31st
                // pass sum becomes 31, 30 < 31 holds, and the throw is caught below and turned
                // into false.
                int sum = 0;
                while (GetProcessIdFromFileName(processFileName) != null)
                {
                    Task.Delay(TimeSpan.FromSeconds(1)).Wait();
                    LogOutput.LogWriteAsync(Event.Connect, "Process is still there.").Wait();
                    if (30 < ++sum)
                    { //30秒プロセスが消えない場合は、エラーを出す
                        LogOutput.LogWriteAsync(Event.Connect, "Process Close is failed").Wait();
                        throw new Exception($"Process Close is failed after {sum} seconds");
                    }
                }


                return true;
            } catch(Exception ex)
            {
                LogOutput.LogWriteAsync(Event.Critical, "Exception in IPSProcessControlService.Close " + ex.ToString(), 8u).Wait();
                return false;
            }

        }

        public string GetDesktopPathFromMonitor()
        {
            // Two GetDirectoryName calls climb from the assembly file to its folder's parent, e.g.
            // ...\A\B\x.dll gives ...\A.
            var baseDir1 = Path.GetDirectoryName(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location));
            LogOutput.LogWriteAsync(Event.ErrorStop, "iPS Path : " + baseDir1).Wait();
            return Path.Combine(baseDir1, executableIPSDesktopExeName);
        }

        public string GetMonitorPathFromDesktop()
        {
            // Mirror of the desktop path: the monitor lives one level down, in an IPSMONITOR
            // subfolder of the assembly's folder.
            var baseDir1 = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "IPSMONITOR");
            LogOutput.LogWriteAsync(Event.ErrorStop, "iPS Monitor Path : " + baseDir1).Wait();
            return Path.Combine(baseDir1, executableIPSMonitorExeName);
        }

        public string GetFromDesktopArgs()
        {
            return this._fromDesktopArg;
        }

        public async Task<int> StartDesktopFromMonitor(string args)
        {
            return await this.Start(this.GetDesktopPathFromMonitor(), args).ConfigureAwait(false);
        }

        public async Task<int> StartMonitorFromDesktop(string args = null)
        {

            // Null or empty args become the flag alone; otherwise the flag is appended directly to
            // the end of the given string.
            if (string.IsNullOrEmpty(args))
            {
                args = this._fromDesktopArg;
            } else
            {
                args += this.GetFromDesktopArgs();
            }

            return await this.Start(this.GetMonitorPathFromDesktop(), args).ConfigureAwait(false);
        }

        public bool CloseDesktopFromMonitor()
        {
            return this.Close(this.executableIPSDesktopExeName);
        }

        public bool CloseMonitorFromDesktop()
        {
            return this.Close(this.executableIPSMonitorExeName);
        }

        public void KillMonitorFromDesktop()
        {
            this.Kill(this.executableIPSMonitorExeName);
        }

        public bool IsMonitorExist()
        {
            return IsProcessRunning(this.executableIPSMonitorExeName);
        }

        public bool IsDesktopExist()
        {
            return IsProcessRunning(this.executableIPSDesktopExeName);
        }

        private static bool IsProcessRunning(string processFileName)
        {
            Process[] processes = null;
            try
            {
                // GetProcessesByName expects the name without ".exe", hence the extension is
                // stripped; any exception is reported as not running.
                processes = Process.GetProcessesByName(Path.GetFileNameWithoutExtension(processFileName));
                return processes.Length != 0;
            }
            catch
            {
                return false;
            }
			finally
            {
                // Disposes each returned Process object to release its handle; the processes
                // themselves are untouched.
                if(processes != null)
                {
                    foreach(var p in processes)
                    {
                        p.Dispose();
                    }
                }
            }
        }

        private static int? GetProcessIdFromFileName(string processFileName)
        {
            try
            {
                using (var searcher = new ManagementClass("Win32_Process"))
                {
                    using (var results = searcher.GetInstances())
                    {
                        foreach (ManagementObject wmi in results)
                        {
                            // Substring test on the full executable path, so the first process
                            // whose path contains the name wins; processes whose ExecutablePath
                            // WMI leaves null are skipped by the ?. and ?? false.
                            if (wmi["ExecutablePath"]?.ToString().Contains(processFileName) ?? false)
                            {
                                // If parsing fails, pid stays 0 and that 0 is returned.
                                int.TryParse(wmi["ProcessId"].ToString(), out var pid);
                                return pid;
                            }
                        }
                    }
                }
            }
            catch
            {
                // Any WMI failure is reported as null, the same as no match.
                return null;
            }
            return null;
        }
        public void TerminateMonitorFromDesktop()
        {
            this.TerminateProcessByFilename(this.executableIPSMonitorExeName);
        }

        /// <summary>
        /// Kills at once, with no close request and no wait; unlike Close, it returns nothing, and
        /// a missing process is silently ignored.
        /// </summary>
        private void TerminateProcessByFilename(string targetFileName)
        {
            LogOutput.LogWriteAsync(LogOutput.Event.Critical, targetFileName ?? "", 8u).Wait();
            int? pid = GetProcessIdFromFileName(targetFileName);
            if (!pid.HasValue)
            {
                return;
            }

            var targetProcess = Process.GetProcessById(pid.Value);
            targetProcess.Kill();

            LogOutput.LogWriteAsync(LogOutput.Event.Connect, $"{targetProcess} is killed", 8u).Wait();

        }

        public void TerminateDesktopFromMonitor()
        {
            this.TerminateProcessByFilename(this.executableIPSDesktopExeName);
        }

    }
}
