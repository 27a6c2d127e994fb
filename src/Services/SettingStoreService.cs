/*
 * Persists the selected device and the workflows as serialized byte files, going through the file
 * service for I/O and the data store for folder locations. The selected device sits in a file
 * named CurrentDevice in the user application data directory. Each workflow sits in its own file,
 * named by ID plus .wf, in the workflow data directory. Loads log failures and return null or skip
 * the file instead of throwing; saves log when no stream can be opened.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Elravo.Common.Descriptor.Device;
using Elravo.Common.Descriptor.Workflow;
using Elravo.Common.Log;
using Elravo.UI.Core.Services;

namespace Elravo.UI.Wpf.Services
{
    /// <summary>
    /// 設定を利用者のアプリケーションデータのフォルダに保存し、読み込む
    /// </summary>
    public class SettingStoreService : ISettingStoreService
    {
        /// <summary>
        /// Serves as both the device file's name and the label in log messages.
        /// </summary>
        private static readonly string currentDevice = "CurrentDevice";
        private static readonly string workflows = "Workflows";
        /// <summary>
        /// Saving and loading both depend on this extension; other files in the folder are ignored.
        /// </summary>
        private static readonly string workflowExtension = ".wf";

        private readonly IDataStoreService dataStoreService;
        private readonly IFileService fileService;

        public SettingStoreService(IDataStoreService dataStoreService, IFileService fileService)
        {
            this.dataStoreService = dataStoreService;
            this.fileService = fileService;
        }

        /// <summary>
        /// 選択中のデバイスを保存する
        /// </summary>
        public void SaveCurrentDevice(DeviceInfoCapability deviceInfo)
        {
            var path = GetCurrentDevicePath();
            if (deviceInfo == null)
            {
                // 選択が外れたら記録を消す
                fileService.Delete(path);
                return;
            }
            // Saves the device in its serialized byte form.
            Save(path, deviceInfo.ToByteArray(), currentDevice);
        }

        /// <summary>
        /// 保存されている選択中のデバイスを読む。なければ、または読めなければ null
        /// </summary>
        public DeviceInfoCapability LoadCurrentDevice()
        {
            var path = GetCurrentDevicePath();
            // A missing file means no device has been saved. A file that fails to parse is logged
            // below instead.
            if (!fileService.FileExists(path))
            {
                return null;
            }
            try
            {
                return DeviceInfoCapability.ParseFrom(fileService.ReadAllBytesInFile(path));
            }
            catch (Exception e)
            {
                LogOutput.LogWriteAsync(LogOutput.Event.Error, "Failed to load " + currentDevice + ".", new object[] { e });
                return null;
            }
        }

        /// <summary>
        /// ワークフローをIDのファイルに保存する
        /// </summary>
        public void SaveWorkflow(string uuid, Workflow workflow)
        {
            var directory = GetWorkflowDirectory();
            // Creates the folder when missing and does nothing when it already exists.
            Directory.CreateDirectory(directory);
            // The uuid is the file name, so saving again with the same uuid targets the same file.
            Save(Path.Combine(directory, uuid + workflowExtension), workflow.ToByteArray(), workflows);
        }

        /// <summary>
        /// 保存されているワークフローを読む(読めないファイルは飛ばす)
        /// </summary>
        public IEnumerable<Workflow> LoadWorkflows()
        {
            var result = new List<Workflow>();
            var directory = GetWorkflowDirectory();
            // No folder yet means nothing has been saved, so the empty list is returned.
            if (!Directory.Exists(directory))
            {
                return result;
            }
            // The results follow Directory.GetFiles order, which is not guaranteed to be sorted.
            foreach (var path in Directory.GetFiles(directory, "*" + workflowExtension))
            {
                try
                {
                    // An unreadable file is logged and skipped so the remaining workflows still
                    // load.
                    result.Add(Workflow.ParseFrom(fileService.ReadAllBytesInFile(path)));
                }
                catch (Exception e)
                {
                    LogOutput.LogWriteAsync(LogOutput.Event.Error, "Failed to load " + path + ".", new object[] { e });
                }
            }
            return result;
        }

        /// <summary>
        /// ファイルに書く(開けなければ、何を保存できなかったかをログに書く)
        /// </summary>
        private void Save(string path, byte[] bytes, string name)
        {
            using (var stream = fileService.GetFileStream(path, FileOpenMode.Create))
            {
                // A null stream means the file could not be opened, so nothing is written.
                if (stream == null)
                {
                    LogOutput.LogWriteAsync(LogOutput.Event.Error, "Failed to save " + name + ".");
                    return;
                }
                stream.Write(bytes, 0, bytes.Length);
            }
        }

        private string GetWorkflowDirectory()
        {
            return dataStoreService.GetWorkflowDataDirectory().Path;
        }

        private string GetCurrentDevicePath()
        {
            return Path.Combine(dataStoreService.GetUserApplicationDataDirectory().Path, currentDevice);
        }
    }
}
