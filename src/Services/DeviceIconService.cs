using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using MvvmCross.Platform;
using Elravo.Common.Descriptor.Device;
using Elravo.Common.Descriptor.Element;
using Elravo.Common.Error;
using Elravo.Common.Log;
using Elravo.Libraries.Common.Util;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.Util;

namespace Elravo.UI.Wpf.Services
{
    /// <summary>
    /// Resolves a picture for a device in a fixed order: bytes passed by the caller or an existing
    /// cache file, then the driver metadata cache, then a download from the device. The callback
    /// always receives a path, or an empty string when no picture is found.
    /// </summary>
    public class DeviceIconService : IDeviceIconService
    {
        // To suppress threading problems caused by concurrent writing of icon files
        private static readonly object lockObj = new object();

        // for GetDeviceIconViaHttp
        // To manage one-to-many correspondence between icon file and download task, the dictionary holds download task instance by the displaying path
        private static readonly Dictionary<string, IconDownloader> IconPathToIconManagerDictionary = new Dictionary<string, IconDownloader>();

        // for AddButtonElement
        // Preview icon image path when no device is selected
        public static readonly string NoSelectedDeviceIconPath = "pack://application:,,,/Elravo.UI.Wpf.Resources;component/Resources/Image/05_Home_Status_WorkFlow/png/top_status_no_selected_device.png";

        /// <summary>
        /// The cache file name is the model name plus ".png", so devices of the same model share
        /// one icon file.
        /// </summary>
        private static readonly string IconFileNameFormat = "{0}.png";
        /// <summary>
        /// Timeout in milliseconds, used only when no HttpService has been set.
        /// </summary>
        private static readonly double getIconAccessTimeout = 3000;

        // Error code reported by the USB bridge service on success
        private const long BridgeSuccessCode = 2686975L;

        /// <summary>
        /// May be left null; the downloader then builds its own HttpService with the timeout above.
        /// </summary>
        public IHttpService HttpService { set; get; }

        #region Get Device Icon

        // SelectDevice
        public void GetDeviceIcon(DeviceInfoCapability device, IDirectory cacheDirectory, Action<string> onDownloadedAction,
            byte[] iconData = null)
        {
            // One downloader per icon path, so several devices of one model share a single
            // download and all their callbacks.
            void GetDeviceIconViaHttp(string ipAddress, string nodeName, string modelName)
            {
                var iconPath = CreateIconPath(cacheDirectory, modelName);

                IconDownloader downloader;
                lock (lockObj)
                {
                    // Get downloader associanted with iconPath
                    if (!IconPathToIconManagerDictionary.TryGetValue(iconPath, out downloader))
                    {
                        downloader = new IconDownloader(iconPath, HttpService);
                        IconPathToIconManagerDictionary[iconPath] = downloader;
                    }
                }
                downloader.RegisterDownload(ipAddress, nodeName, onDownloadedAction);
            }

            try
            {
                // Returns a path only when the cache file already exists. When iconData is given,
                // it writes the file and returns null, so the written file is not reported on this
                // call.
                var iconPathFromIconData = GetDeviceIconPathFromIconData(cacheDirectory, device.ModelName, iconData);
                if (iconPathFromIconData != null)
                {
                    onDownloadedAction(iconPathFromIconData);
                    return;
                }

                var driverDeviceIconPath = SearchDriverDeviceIcon(device);
                if (driverDeviceIconPath != null)
                {
                    onDownloadedAction(driverDeviceIconPath);
                    return;
                }

                // Any interface other than Ip or Usb falls through to the empty-path callback
                // below.
                switch (device.ConnectionInfo.Interface)
                {
                    case ConnectionType.Ip:
                    {
                        GetDeviceIconViaHttp(device.ConnectionInfo.IpAddress, device.ConnectionInfo.NodeName, device.ModelName);
                        return;
                    }
                    case ConnectionType.Usb:
                    {
                        // When HttpToUsbBridgeService is not yet resolved, do not attempt to resolve within this method.
                        // Because the flow from here requires method calls that can take a long time, such as printer operations, the main thread blocks.
                        // Therefore, resolve it early when the UI is loaded.
                        if (!Mvx.CanResolve<IHttpToUsbBridgeService>())
                        {
                            // Reports an empty path instead of resolving here. Resolving can block
                            // the UI thread, so it has to happen at UI load.
                            onDownloadedAction(string.Empty);
                            return;
                        }

                        if (!device.SupportedFunctionsList.Contains(DeviceInfoCapability.Types.SupportFunction.Iprint))
                        {
                            onDownloadedAction(string.Empty);
                            return;
                        }

                        var service = Mvx.Resolve<IHttpToUsbBridgeService>();
                        // Both bridge calls are compared with the same success code after widening
                        // the result to long.
                        if ((long)service.CheckConnection() != BridgeSuccessCode)
                        {
                            onDownloadedAction(string.Empty);
                            return;
                        }

                        // Vendor and product IDs are sent as four upper-case hex digits, for
                        // example 1208 becomes "04B8".
                        var (bridgeServiceErrorCode, url) = service.GetUrl(device.ConnectionInfo.VendorId.ToString("X4"), device.ConnectionInfo.ProductId.ToString("X4"));
                        if ((long)bridgeServiceErrorCode != BridgeSuccessCode)
                        {
                            onDownloadedAction(string.Empty);
                        }
                        else
                        {
                            GetDeviceIconViaHttp(url.Replace("http://", ""), device.ConnectionInfo.NodeName, device.ModelName);
                        }

                        return;
                    }
                }

                // not to reach
                onDownloadedAction(string.Empty);
            }
            catch (Exception)
            {
                // When the driver metadata retrieval method throws an exception in an unexpected condition, continue the process by setting the icon path to empty string.
                onDownloadedAction(string.Empty);
            }
        }

        /**
          Download the device icon 
         */
        private class IconDownloader : IDisposable
        {
            /// <summary>
            /// The two queues are filled together under lock(this), so each address has a matching
            /// callback. Only the worker drains the address queue; a success drains the callbacks
            /// with the path, and the failure of every address with an empty string.
            /// </summary>
            private readonly Queue<(string ipAddress, string nodeName)> IPAddressAndNodeNameQueue = new Queue<(string ipAddress, string nodeName)>();
            private readonly Queue<Action<string>> OnDownloadedQueue = new Queue<Action<string>>();
            private readonly string iconPath;
            private readonly IHttpService httpService;

            private bool isDownloadCompleted = false;
            private Task downloadTask = null;

            public IconDownloader(string iconPath, IHttpService httpService)
            {
                this.iconPath = iconPath;
                this.httpService = httpService;
            }

            public void RegisterDownload(string ipAddress, string nodeName, Action<string> onDownloadedAction)
            {
                lock (this)
                {
                    // Once one download has succeeded, later callers get the path at once and no
                    // new request is made.
                    if (isDownloadCompleted)
                    {
                        onDownloadedAction(iconPath);
                        return;
                    }

                    // enqueue the downloading data
                    IPAddressAndNodeNameQueue.Enqueue((ipAddress, nodeName));
                    OnDownloadedQueue.Enqueue(onDownloadedAction);

                    // If the task is running, it will proceed to the next iteration.
                    if (downloadTask != null)
                    {
                        return;
                    }

                    // At most one worker task runs per downloader. It is cleared when the queue
                    // empties or a download succeeds, so a later registration starts a new one.
                    downloadTask = RunDownloadTask();
                }
            }

            /**
              Run task to download an icon 
              
              @note The algorithm for this download is as follows
               
               (1) Try downloading from the specified IP address
               (2) If it succeeds, invokes action for the download result registered in the OnDownloadedQueue and exit
               (3) If it fails, holds the icon from the next enqueued IP address and repeat processing (1)
               (4) Exit the task and release the icon if all download operations fail
             */
            private Task RunDownloadTask()
            {
                return Task.Run(async () =>
                {
                    while (true)
                    {
                        // Get IP address
                        string ipAddress;
                        string nodeName;
                        lock (this)
                        {
                            if (IPAddressAndNodeNameQueue.Count == 0)
                            {
                                // When every queued address has failed, the queued callbacks
                                // receive an empty string. A later registration retries.
                                while (OnDownloadedQueue.Count > 0)
                                {
                                    OnDownloadedQueue.Dequeue()(string.Empty);
                                }
                                downloadTask = null;
                                return;
                            }
                            var entry = IPAddressAndNodeNameQueue.Dequeue();
                            ipAddress = entry.ipAddress;
                            nodeName = entry.nodeName;
                        }

                        // Try downloading
                        bool result;
                        try
                        {
                            result = await DownloadAirPrintIcon(ipAddress, nodeName);
                        }
                        catch (Exception)
                        {
                            result = false;
                        }
                        if (!result) continue;

                        // Download complitted !
                        lock (this)
                        {
                            isDownloadCompleted = true;
                            while (OnDownloadedQueue.Count > 0)
                            {
                                // The callbacks run inside the lock and on the worker thread, not
                                // the UI thread.
                                OnDownloadedQueue.Dequeue()(iconPath);
                            }
                            IPAddressAndNodeNameQueue.Clear();
                            downloadTask = null;
                        }

                        return;
                    }
                });
            }

            private async Task<bool> DownloadAirPrintIcon(string ipAddress, string nodeName)
            {
                // Trnasfer file start

                // If the icon file cannot be downloaded from Device (ex. the device does not support AirPrint), fall back to the following process:
                // 1. Check icon file on cache directory
                // 2. If there is no file, use default noImage ico file
                var stream = CreateFileStream(iconPath);
                // Opening fails while another writer holds the file with FileShare.None.
                if (stream == null)
                {
                    // Since the file is locked, some other operation is already in progress
                    // Wait for the exclusive writing to finish 
                    if (await WaitForEndFileWriting(iconPath))
                    {
                        return true;
                    }
                    // fallback
                    return false;
                }

                if (new FileInfo(iconPath).Length > 0)
                {
                    // file exists, the previous download has succeeded
                    stream.Close();
                    return true;
                }
                // file exists but empty. Previous download failed

                using (var result = await GetAirPrintIconStream(ipAddress, nodeName))
                {
                    if (result.StatusCode != HttpStatusCode.OK)
                    {
                        // The delete happens under the shared lock so no other open can slip in
                        // between the close and the delete. No empty file is left behind after a
                        // failed request.
                        lock (lockObj)
                        {
                            stream.Close();
                            File.Delete(iconPath);
                        }
                        return false;
                    }

                    using (stream)
                    {
                        // Disposing the stream at the end of the using block flushes and closes
                        // the file, which releases it for WaitForEndFileWriting.
                        result.Value.CopyTo(stream);
                        // !!NOTE!! 
                        // .Close method will Flash contents finally, so del stream object about the .Dispose().
                        return true;
                    }
                }
            }

            /// <summary>
            /// Polls up to 100 times at 100 ms, about 10 seconds. It returns true when the file can
            /// be opened exclusively, and false if the file disappears or the time runs out.
            /// </summary>
            private static async Task<bool> WaitForEndFileWriting(string path)
            {
                // file wait timer
                var result = false;
                // A file that opens is taken as a finished download, even if it is empty.
                for (var i = 0; i < 100; ++i)
                {
                    lock (lockObj)
                    {
                        if (!new FileInfo(path).Exists)
                        {
                            return false;
                        }
                        try
                        {
                            new FileStream(path, FileMode.Open, FileAccess.Write, FileShare.None).Close();
                            return true;
                        }
                        catch (IOException)
                        {
                        }
                    }

                    // polling
                    await Task.Delay(100);
                }
                return result;
            }

            private static FileStream CreateFileStream(string path)
            {
                try
                {
                    lock (lockObj)
                    {
                        // OpenOrCreate creates an empty file when there is none. The exclusive
                        // share mode makes the open handle act as a write lock across callers.
                        return new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);
                    }
                }
                catch (IOException)
                {
                    return null;
                }
            }

            private Task<HttpResult<Stream>> GetAirPrintIconStream(string ipAddress, string nodeName)
            {
                // services.AirPrintIconService use Elravo.Libraries.Common.Connect.Http.HttpConnectController
                // Elravo.Libraries.Common.Connect.Http.HttpConnectController use System.Net.Http.HttpClinet in built method
                // Because of this situation it is necessary to use original proxy class with timeout method
                return (new AirPrintIconService(this.httpService ?? new HttpService(getIconAccessTimeout, null))).GetIconStream(ipAddress, nodeName);
            }
            public void Dispose()
            {
                OnDownloadedQueue.Clear();
            }
        }

        private static string CreateIconPath(IDirectory cacheDirectory, string modelName)
        {
            // The model name goes into the file name unchanged.
            return Path.Combine(cacheDirectory.Path, string.Format(IconFileNameFormat, modelName));
        }

        private static string GetDeviceIconPathFromIconData(IDirectory cacheDirectory, string modelName, byte[] iconData)
        {
            var iconPath = CreateIconPath(cacheDirectory, modelName);

            lock (lockObj)
            { 
                if (File.Exists(iconPath))
                { 
                    return iconPath; 
                }

                if (iconData == null)
                {
                    return null;
                }

                // CreateNew throws if the file appeared in the meantime. The shared lock keeps
                // this method from racing its own callers.
                using (FileStream output = new FileStream(iconPath, FileMode.CreateNew, FileAccess.ReadWrite))
                using (var crmIcon = new MemoryStream(iconData))
                {
                    crmIcon.CopyTo(output);
                    return null;
                }
            }
        }

        public string GetNoSelectedDeviceIcon()
        {
            return NoSelectedDeviceIconPath;
        }

        private string SearchDriverDeviceIcon(DeviceInfoCapability device)
        {
            var searchPattern = GetIconNamePattern(device);
            var deviceDataDirectories = GetDeviceDataDirectories();
            // The first directory with a match wins, and within it the first file returned.
            foreach (var deviceDataDirectory in deviceDataDirectories)
            {
                if (!Directory.Exists(deviceDataDirectory))
                {
                    continue;
                }

                var resultFiles = Directory.GetFiles(deviceDataDirectory, searchPattern, SearchOption.AllDirectories);
                if (resultFiles.Length > 0)
                {
                    return resultFiles[0];
                }
            }
            return null;
        }

        private string GetIconNamePattern(DeviceInfoCapability device)
        {
            // The driver preview name uses the model name after
            // CompanyUtil.RemoveCompanyNameIfNeeded.
            var removedModelName = CompanyUtil.RemoveCompanyNameIfNeeded(device.ModelName);
            return string.Format("PreviewImage-{0}.png", removedModelName);
        }

        private string[] GetDeviceDataDirectories()
        {
            var localApplicationData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            return new[]
            {
                Path.Combine(localApplicationData, @"Microsoft\Device Stage\Device"),
                Path.Combine(localApplicationData, @"Microsoft\Device Metadata\dmrccache"),
            };
        }

        #endregion
    }

}
