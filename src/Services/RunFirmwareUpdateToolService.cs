/*
 * Finds a firmware update tool for the connected device, downloads it to a temp folder and starts
 * it, returning true on success and false on any failure. RunAsync turns the device's firmware
 * information into the update-check library's FirmwareInformation and asks UpdateChecker for the
 * tool URL. DownloadFileOperator then picks a free file path under the temp folder. A WebClient
 * downloads the file, and its completion event is turned into a blocking wait. Afterwards the tool
 * is started and given up to 30 seconds. Every exception, cancellation included, is logged and
 * returned as false.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Brooklyn.AppDevKit.UpdateCheck;
using Brooklyn.AppDevKit.UpdateCheck.Communication;
using Brooklyn.AppDevKit.UpdateCheck.Communication.Proxy;
using Brooklyn.AppDevKit.UpdateCheck.Enviroment;
using Brooklyn.AppDevKit.UpdateCheck.Models;
using Brooklyn.AppDevKit.UpdateCheck.Models.Devices;
using Elravo.Common.Error;
using Elravo.Common.Log;
using Elravo.UI.Core.Services;
using ADK = Brooklyn.AppDevKit.UpdateCheck.Models;

namespace Elravo.UI.Wpf.Services
{
    public class RunFirmwareUpdateToolService : IRunFirmwareUpdateToolService
    {
        #region Action Methods

        public async Task<bool> RunAsync(CancellationToken token)
        {
            try
            {
                var checker = new UpdateChecker();
                // If DeviceStatusService is null this yields null; the dereference below then
                // throws, and the catch turns that into false.
                var firmwareInformation = ApplicationService.Instance.DeviceStatusService?.FirmwareInfo;

                await LogOutput.GetInstance().WriteAsync(
                    LogOutput.Event.METHOD_START,
                    $"In RunFirmwareUpdateToolService.Run [{firmwareInformation}]",
                    ElravoLogDetailClassification.LOG_L01,
                    null,
                    LogOutput.ObjectContainer(firmwareInformation)).ConfigureAwait(false);

                // Each device firmware entry becomes a FirmwareVersion of its ID and version
                // string.
                List<FirmwareVersion> firmwareVersions = firmwareInformation.FirmVersions.FirmVersion
                 .Select(v =>new FirmwareVersion(v.FirmID, v.Version))
                 .ToList();

                string updateToolUrl = string.Empty;
                ADK.Devices.FirmwareInformation ADKfirmwareInfo = new ADK.Devices.FirmwareInformation(
                        firmwareInformation.ModelName,
                        "",
                        firmwareInformation.Serial,
                        firmwareInformation.Spec,
                        firmwareVersions
                    );

                // Checking, downloading and launching run on a thread-pool task; if the token is
                // already cancelled, Task.Run throws and the catch returns false.
                await Task.Run(async () =>
                {
                    // ファームウェアのアップデート情報確認
                    var firmwareUpdateResult = await checker.CheckUpdatesForUpdateToolAsnyc(new[] { ADKfirmwareInfo },
                        null,
                        new OSEnviroment(),
                        WebProxyCreater.CreateDefault(),
                        InspectMode.IgnoreDownloadable,
                        token).ConfigureAwait(false);
                   
                    // Takes the URL of the first check result of the first update result; an empty
                    // list makes First throw InvalidOperationException, which ends as false.
                    updateToolUrl = firmwareUpdateResult.FirmwareUpdateResultList.First().UpdateCheckResults.First().Value.URL;

                    await LogOutput.GetInstance().WriteAsync(
                        LogOutput.Event.VARIABLE_DUMP,
                        "Get Firmware Update Tool Url [" + updateToolUrl + "]",
                        ElravoLogDetailClassification.LOG_L01).ConfigureAwait(false);


                    // Picks a path that does not exist yet, so earlier downloads are never
                    // overwritten.
                    string updateToolPath = DownloadFileOperator.GetUpdaterPathForDownload(updateToolUrl);

                    // 更新ツールをダウンロード
                    using (WebClient _WebClient = new WebClient())
                    using (AutoResetEvent ev = new AutoResetEvent(false))
                    {
                        // Uses the system default proxy with the current user's network
                        // credentials, so the download can pass an authenticating proxy.
                        _WebClient.Proxy = WebRequest.DefaultWebProxy;
                        _WebClient.Proxy.Credentials = CredentialCache.DefaultNetworkCredentials;

                        Exception downloadError = null;
                        bool downloadCancelled = false;
                        // The handler is attached before the download starts, so completion cannot
                        // be missed; it records the error and cancel state, then releases the wait
                        // below.
                        _WebClient.DownloadFileCompleted += (s, e) => { downloadError = e.Error; downloadCancelled = e.Cancelled; ev.Set(); };

                        _WebClient.DownloadProgressChanged += (s, e) =>
                        {
                        };

                        // DownloadFileAsync only starts the transfer; this await ends once it has
                        // started, not once the file has arrived.
                        await Task.Run(() => { _WebClient.DownloadFileAsync(new Uri(updateToolUrl), updateToolPath); }).ConfigureAwait(false);

                        // Blocks this thread-pool thread until the completion handler signals; the
                        // token does not interrupt this wait.
                        ev.WaitOne();

                        // A cancelled download becomes OperationCanceledException and any other
                        // error is rethrown; the outer catch turns both into false.
                        if (downloadCancelled)
                            throw new OperationCanceledException();
                        if (downloadError != null)
                            throw downloadError;

                        await LogOutput.GetInstance().WriteAsync(
                            LogOutput.Event.VARIABLE_DUMP,
                            "Downloaded Firmware Update Tool [" + updateToolPath + "]",
                            ElravoLogDetailClassification.LOG_L01).ConfigureAwait(false);
                    }

                    // ファームウェアのインストール
                    if (File.Exists(updateToolPath))
                    {
                        // Waits at most 30,000 ms for the tool; if it is still running after that,
                        // the method goes on and reports success.
                        var updateToolProcess = Process.Start(updateToolPath);
                        updateToolProcess.WaitForExit(30000);
                        await LogOutput.GetInstance().WriteAsync(
                            LogOutput.Event.VARIABLE_DUMP,
                            "Run Firmware Update Tools [" + updateToolPath + "]",
                            ElravoLogDetailClassification.LOG_L01,
                            null,
                            LogOutput.ObjectContainer(updateToolProcess));
                    }
                }, token);
            }
            catch (Exception e)
            {
                await LogOutput.GetInstance().WriteAsync(
                    LogOutput.Event.EXCEPTION_ERROR,
                    "Error in RunFirmwareUpdateToolService " + e.ToString(),
                    ElravoLogDetailClassification.LOG_L04,
                    null,
                    LogOutput.ObjectContainer(e));
                   
                return false;
            }

            // Reached only when the whole task finished without an exception.
            await LogOutput.GetInstance().WriteAsync(
                LogOutput.Event.METHOD_START,
                "Out RunFirmwareUpdateToolServcei.Run",
                ElravoLogDetailClassification.LOG_L01).ConfigureAwait(false);
            return true;
        }

        #endregion
    }

    /// <summary>
    /// Builds a unique local file path for the downloaded update tool.
    /// </summary>
    public static class DownloadFileOperator
    {
        #region Action Methods

        /// <summary>
        /// Tries name.ext, name_1.ext, name_2.ext and so on until no file exists there. Example:
        /// for "a/b/Tool.exe" with Tool.exe and Tool_1.exe already present, it returns the folder
        /// path joined with Tool_2.exe.
        /// </summary>
        public static string GetUpdaterPathForDownload(string url)
        {
            string updaterName = GetUpdaterFileNameFromURL(url);
            int count = 0;
            while (true)
            {
                string path = Path.Combine(
                    GetFolderPathForUpdateFolder(),
                    CreateUpdaterExeName(updaterName, count));
                if (!File.Exists(path))
                    return path;

                count++;
            }
        }
        #endregion "Action Methods"

        #region private Methods

        private static string GetFolderPathForUpdateFolder()
        {
            // The folder sits under the user's temp path and is created on first use.
            string testpath = Path.Combine(Path.GetTempPath(), UpdaterFolderName);
            if (!Directory.Exists(testpath))
                Directory.CreateDirectory(testpath);
            return testpath;
        }

        private static string CreateUpdaterExeName(string updaterName, int index = 0)
        {
            var fnameWithoutExt = Path.GetFileNameWithoutExtension(updaterName);
            var ext = Path.GetExtension(updaterName);

            // Index 0 keeps the plain name; ("Tool.exe", 2) gives "Tool_2.exe".
            string indexStr = index == 0 ? fnameWithoutExt : (fnameWithoutExt + "_" + index);
            return indexStr + ext;
        }

        #endregion "private Methods"

        #region private methods

        private static string GetUpdaterFileNameFromURL(string Url)
        {
            // Example: "a/b/Tool.exe" keeps "/Tool.exe" from the last slash onward, joins it
            // character by character, and Trim removes the slash, giving "Tool.exe". Anything
            // after the slash, such as a query string, stays in the name.
            var i = Url.LastIndexOf('/');
            if (i != -1)
            {
                // 最後のスラッシュよりあとの文字すべて
                return
                    Url
                  .Skip(i)
                  .Select(c => $"{c}")
                  .Aggregate((p, n) => p + n).Trim('/');
            }
            // With no slash there is no file name, so null is returned.
            return null;
        }

        #endregion "private methods"

        #region Private Fields

        /// <summary>
        /// Name of the subfolder created under the temp path for downloaded tools.
        /// </summary>
        private const string UpdaterFolderName = "_VendorUpdateNotification";

        #endregion "Private Fields"
    }
}
