/*
 * Stores the application, scan-save, remaining-page, workflow and device-supply settings as files
 * in the user application data directory. Each file is named by one of the string fields and has
 * no extension. The service works out each path and turns failures into false, null, a default
 * object or a FileSystemError code, while XmlUtility does the file work. Every save first
 * serializes into a uniquely named .tmp file beside the target and then swaps it in with
 * File.Replace or File.Move, retrying IO errors and falling back to a backup-and-copy when
 * in-place replacement fails. Loads open the file with shared read and delete access and retry IO
 * errors the same way.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;
using Elravo.Common.Log;
using static Elravo.Functions.Device.DeviceStatus;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ValueObjects;

namespace Elravo.UI.Wpf.Services
{
    public class SettingStoreToXMLService : ISettingStoreToXMLService
    {
        /// <summary>
        /// Same path that SaveWorkflowSetting and LoadWorkflowSetting use; it is recomputed from
        /// the data store on every read.
        /// </summary>
        public string WorkflowSettingFilePath
        {
            get
            {
                return Path.Combine(dataStoreService.GetUserApplicationDataDirectory().Path, workflowSetting);
            }
        }

        /// <summary>
        /// These are file names without an extension, joined to the user application data
        /// directory; applicationSetting is also used in log messages.
        /// </summary>
        private readonly string scanSaveSetting = "ScanSaveSetting";
        private readonly string workflowSetting = "WorkflowSetting";
        private readonly string applicationSetting = "ApplicationSetting";
        private readonly string remainingPageSetting = "RemainingPageSetting";
        private readonly string currentDeviceSupplyStatus = "CurrentDeviceSupplyStatus";

        private readonly IDataStoreService dataStoreService;

        public SettingStoreToXMLService(IDataStoreService dataStoreService)
        {
            this.dataStoreService = dataStoreService;
        }

        /// <summary>
        /// Uses the XmlSerializer path with the default three attempts; any exception, including a
        /// failed replace, becomes false and is not logged.
        /// </summary>
        public bool SaveScanSaveSetting(ScanSaveSetting param)
        {
            string targetPath = Path.Combine(dataStoreService.GetUserApplicationDataDirectory().Path, scanSaveSetting);
            try
            {
                XmlUtility.SaveToFile(targetPath, param, typeof(ScanSaveSetting));
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns null when the file is missing, unreadable or not valid XML for ScanSaveSetting,
        /// so callers cannot tell these cases apart.
        /// </summary>
        public ScanSaveSetting LoadScanSaveSetting()
        {
            string targetPath = Path.Combine(dataStoreService.GetUserApplicationDataDirectory().Path, scanSaveSetting);
            try
            {
                return XmlUtility.LoadFromFile<ScanSaveSetting>(targetPath);
            }
            catch (Exception)
            {
                return null;
            }
        }

        public bool SaveApplicationSetting(ApplicationSetting param)
        {
            try
            {
                XmlUtility.SaveToFile(GetApplicationSettingPath(), param, typeof(ApplicationSetting));
                return true;
            }
            catch (Exception e)
            {
                // Logged only once per distinct message and exception type, so repeated failures
                // of the same kind add no further entries.
                XmlUtility.WriteCriticalLog("Failed to save " + applicationSetting + ".", e);
                return false;
            }
        }

        public ApplicationSetting LoadApplicationSetting()
        {
            try
            {
                return XmlUtility.LoadFromFile<ApplicationSetting>(GetApplicationSettingPath());
            }
            catch (FileNotFoundException)
            {
                // A missing file yields null without a log entry; every other failure is logged
                // below.
                return null;
            }
            catch (Exception e)
            {
                XmlUtility.WriteCriticalLog("Failed to load " + applicationSetting + ".", e);
                return null;
            }
        }

        /// <summary>
        /// Deletion goes through the caller's file service, and the result is whatever that service
        /// reports.
        /// </summary>
        public bool DeleteApplicationSetting(IFileService fileService)
        {
            return fileService.Delete(GetApplicationSettingPath());
        }

        private string GetApplicationSettingPath()
        {
            return Path.Combine(dataStoreService.GetUserApplicationDataDirectory().Path, applicationSetting);
        }

        /// <summary>
        /// Uses the DataContractSerializer path with WorkflowSetting.KnownTypes so types listed
        /// there can appear in the graph; only the error code is returned, and it is Success once
        /// the file has been replaced.
        /// </summary>
        public FileSystemError SaveWorkflowSetting(WorkflowSetting param)
        {
            return XmlUtility.SaveToFile(
                Path.Combine(dataStoreService.GetUserApplicationDataDirectory().Path, workflowSetting),
                WorkflowSetting.KnownTypes,
                param)
                .Error;
        }

        public WorkflowSetting LoadWorkflowSetting()
        {
            var result = XmlUtility.LoadFromFile<WorkflowSetting>(
                Path.Combine(dataStoreService.GetUserApplicationDataDirectory().Path, workflowSetting),
                WorkflowSetting.KnownTypes);
            // Any error code, or content that the as cast turns into null, falls through to a
            // fresh default instance, so callers never receive null.
            if (result.Error == FileSystemError.Success)
            {
                WorkflowSetting value = result.Value;
                if (value != null)
                {
                    return value;
                }
            }
            return new WorkflowSetting();
        }

        public bool SaveRemainingPageSetting(RemainingPageSetting param)
        {
            try
            {
                // The same temp-file-and-replace save as the scan-save setting; every exception
                // becomes false.
                XmlUtility.SaveToFile(GetRemainingPageSettingPath(), param, typeof(RemainingPageSetting));
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public RemainingPageSetting LoadRemainingPageSetting()
        {
            try
            {
                return XmlUtility.LoadFromFile<RemainingPageSetting>(GetRemainingPageSettingPath());
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Deletes only the remaining-page file, through the caller's file service.
        /// </summary>
        public bool DeleteRemainingPageSetting(IFileService fileService)
        {
            return fileService.Delete(GetRemainingPageSettingPath());
        }

        private string GetRemainingPageSettingPath()
        {
            return Path.Combine(dataStoreService.GetUserApplicationDataDirectory().Path, remainingPageSetting);
        }

        public bool SaveCurrentDeviceSupplyStatus(List<SupplyStatus> supplyStatusList)
        {
            try
            {
                // NoRetryCount allows a single attempt with no sleep, so an IO clash during the
                // replace fails at once and returns false.
                XmlUtility.SaveToFile(GetCurrentDeviceSupplyStatusPath(), supplyStatusList, typeof(List<SupplyStatus>), XmlUtility.NoRetryCount);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public List<SupplyStatus> LoadCurrentDeviceSupplyStatus()
        {
            try
            {
                // A single read attempt as well; a missing file or any read error returns null.
                return XmlUtility.LoadFromFile<List<SupplyStatus>>(GetCurrentDeviceSupplyStatusPath(), XmlUtility.NoRetryCount);
            }
            catch (Exception)
            {
                return null;
            }
        }

        private string GetCurrentDeviceSupplyStatusPath()
        {
            return Path.Combine(dataStoreService.GetUserApplicationDataDirectory().Path, currentDeviceSupplyStatus);
        }
    }

    /// <summary>
    /// Static helpers used by the service. XmlSerializer loads and saves throw on failure, while
    /// DataContractSerializer loads and saves report a FileSystemError instead. Both save paths
    /// share the temp-file, replace and copy-fallback steps.
    /// </summary>
    public class XmlUtility
    {
        /// <summary>
        /// Default attempt count. With 100 ms between attempts, an IO error on every try sleeps
        /// about 200 ms in total before the last error surfaces.
        /// </summary>
        private const int RetryCount = 3;
        private const int RetryIntervalMilliseconds = 100;

        internal const string TempFileExtension = ".tmp";
        internal const string BackupFileExtension = ".bak";
        /// <summary>
        /// Temp files older than this are treated as leftovers from an interrupted save and
        /// deleted.
        /// </summary>
        private const int StaleTempFileMinutes = 5;
        /// <summary>
        /// HResult values that IsAtomicReplacementUnsupported treats as the target not allowing
        /// replacement in place, which triggers the copy fallback.
        /// </summary>
        private const int ErrorInvalidFunction = unchecked((int)0x80070001);
        private const int ErrorNotSameDevice = unchecked((int)0x80070011);
        private const int ErrorNotSupported = unchecked((int)0x80070032);

        /// <summary>
        /// One attempt, so the retry sleep is never reached.
        /// </summary>
        internal const int NoRetryCount = 1;

        /// <summary>
        /// Messages already written by WriteCriticalLog during the process lifetime; the set is
        /// static and shared across threads, so access is locked.
        /// </summary>
        private static readonly System.Collections.Generic.HashSet<string> loggedDetails = new System.Collections.Generic.HashSet<string>();

        public static T LoadFromFile<T>(string filePath, int retryCount = RetryCount) where T : class
        {
            T value = default;
            // Checked before the loop so that a missing file throws FileNotFoundException at once;
            // LoadApplicationSetting relies on this type to skip logging.
            if (!File.Exists(filePath))
            {
                throw new FileNotFoundException();
            }

            // A retryCount of zero or below is raised to one attempt.
            int attempts = Math.Max(1, retryCount);
            for (int i = 0; i < attempts; i++)
            {
                try
                {
                    var serializer = new XmlSerializer(typeof(T));
                    using (var stream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read | FileShare.Delete))
                    {
                        // The as cast yields null if the document deserializes to a different
                        // type; XmlSerializer errors such as InvalidOperationException are not
                        // caught and leave the method immediately.
                        value = serializer.Deserialize(stream) as T;
                    }
                }
                catch (FileNotFoundException)
                {
                    // FileNotFound, DirectoryNotFound and PathTooLong derive from IOException, so
                    // they are rethrown here first; otherwise the filter below would retry them.
                    throw;
                }
                catch (DirectoryNotFoundException)
                {
                    throw;
                }
                catch (PathTooLongException)
                {
                    throw;
                }
                catch (IOException) when (i < attempts - 1)
                {
                    // Other IOExceptions are retried after 100 ms; on the last attempt the filter
                    // is false, so the exception escapes to the caller.
                    Thread.Sleep(RetryIntervalMilliseconds);
                    continue;
                }
                // Reached only after a successful read, which ends the loop.
                break;
            }
            return value;
        }

        public static FileSystemResult<T> LoadFromFile<T>(string filePath, IEnumerable<Type> knownTypes) where T : class
        {
            // The serializer is built once and reused across attempts.
            var serializer = new System.Runtime.Serialization.DataContractSerializer(typeof(T), knownTypes);

            for (int i = 0; i < RetryCount; i++)
            {
                try
                {
                    // FileShare.Read | FileShare.Delete lets other readers open the file and lets
                    // the file be deleted or renamed while this stream is open.
                    using (var stream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read | FileShare.Delete))
                    {
                        return new FileSystemResult<T>(serializer.ReadObject(stream) as T, FileSystemError.Success);
                    }
                }
                catch (FileNotFoundException)
                {
                    // These handlers come before the IOException ones because they catch
                    // subclasses of it; each maps to its own error code without retrying.
                    return new FileSystemResult<T>(null, FileSystemError.FileNotFound);
                }
                catch (DirectoryNotFoundException)
                {
                    return new FileSystemResult<T>(null, FileSystemError.DirectoryNotFoundException);
                }
                catch (PathTooLongException)
                {
                    return new FileSystemResult<T>(null, FileSystemError.PathTooLongException);
                }
                catch (NotSupportedException)
                {
                    return new FileSystemResult<T>(null, FileSystemError.NotSupportedException);
                }
                catch (UnauthorizedAccessException)
                {
                    return new FileSystemResult<T>(null, FileSystemError.UnauthorizedAccessException);
                }
                catch (IOException) when (i < RetryCount - 1)
                {
                    // The first two IOExceptions sleep and loop; the third fails the filter and is
                    // reported as FileSystemError.IOException by the next handler.
                    Thread.Sleep(RetryIntervalMilliseconds);
                }
                catch (IOException)
                {
                    return new FileSystemResult<T>(null, FileSystemError.IOException);
                }
                catch (Exception)
                {
                    // Anything else, such as malformed content rejected by the serializer, becomes
                    // UnexpectedError.
                    return new FileSystemResult<T>(null, FileSystemError.UnexpectedError);
                }
            }
            return new FileSystemResult<T>(null, FileSystemError.IOException);
        }

        public static void SaveToFile(string filePath, object obj, Type type, int retryCount = RetryCount)
        {
            var serializer = new XmlSerializer(type);
            // OmitXmlDeclaration false keeps the XML declaration at the top of the file.
            var settings = new XmlWriterSettings()
            {
                OmitXmlDeclaration = false
            };

            // Leftovers from earlier interrupted saves are cleared first so temp files do not pile
            // up beside the target.
            DeleteStaleTempFiles(filePath);
            string tempFilePath = CreateTempFilePath(filePath);
            try
            {
                using (var writer = XmlWriter.Create(tempFilePath, settings))
                {
                    serializer.Serialize(writer, obj);
                }
            }
            catch (Exception)
            {
                // If serialization fails, the partial temp file is removed and the error rethrown,
                // leaving the existing target untouched.
                DeleteFile(tempFilePath);
                throw;
            }

            // Only a fully written document ever reaches the target path.
            ReplaceFile(tempFilePath, filePath, retryCount);
        }

        public static FileSystemResult<bool> SaveToFile<T>(string filePath, IEnumerable<Type> knownTypes, T graph) where T : class
        {
            try
            {
                // The serializer is created inside the try so that a failure building it is also
                // mapped to an error code rather than thrown.
                var serializer = new System.Runtime.Serialization.DataContractSerializer(typeof(T), knownTypes);

                DeleteStaleTempFiles(filePath);
                string tempFilePath = CreateTempFilePath(filePath);
                try
                {
                    using (var stream = File.Create(tempFilePath))
                    {
                        serializer.WriteObject(stream, graph);
                    }
                }
                catch (Exception)
                {
                    DeleteFile(tempFilePath);
                    throw;
                }

                // This overload always uses the default three attempts.
                ReplaceFile(tempFilePath, filePath, RetryCount);
                return new FileSystemResult<bool>(true, FileSystemError.Success);
            }
            catch (DirectoryNotFoundException)
            {
                return new FileSystemResult<bool>(false, FileSystemError.DirectoryNotFoundException);
            }
            catch (PathTooLongException)
            {
                return new FileSystemResult<bool>(false, FileSystemError.PathTooLongException);
            }
            catch (NotSupportedException)
            {
                return new FileSystemResult<bool>(false, FileSystemError.NotSupportedException);
            }
            catch (UnauthorizedAccessException)
            {
                return new FileSystemResult<bool>(false, FileSystemError.UnauthorizedAccessException);
            }
            catch (IOException)
            {
                // FileNotFoundException and any other IOException, including one rethrown by
                // ReplaceFile, are reported as IOException.
                return new FileSystemResult<bool>(false, FileSystemError.IOException);
            }
            catch (Exception)
            {
                return new FileSystemResult<bool>(false, FileSystemError.UnexpectedError);
            }
        }

        private static string CreateTempFilePath(string filePath)
        {
            // For example, ...\ApplicationSetting becomes ...\ApplicationSetting.<32 hex
            // digits>.tmp, because the N format writes the GUID without hyphens; this makes
            // concurrent saves use distinct temp files.
            return filePath + "." + Guid.NewGuid().ToString("N") + TempFileExtension;
        }

        private static void DeleteStaleTempFiles(string filePath)
        {
            string[] tempFilePaths;
            DateTime threshold;
            try
            {
                string directoryPath = Path.GetDirectoryName(filePath);
                // A bare file name has no directory part, so no scan is made.
                if (string.IsNullOrEmpty(directoryPath))
                {
                    return;
                }
                // For ApplicationSetting the pattern is ApplicationSetting.*.tmp, which matches
                // the names CreateTempFilePath produces for that target.
                tempFilePaths = Directory.GetFiles(directoryPath, Path.GetFileName(filePath) + ".*" + TempFileExtension);
            }
            catch (Exception)
            {
                // Cleanup is best effort: if the directory cannot be listed, it is skipped and the
                // save still goes ahead.
                return;
            }
            threshold = DateTime.UtcNow.AddMinutes(-StaleTempFileMinutes);
            foreach (string tempFilePath in tempFilePaths)
            {
                // Each file has its own try so that one locked or vanished file does not stop the
                // rest from being checked.
                try
                {
                    // Re-checked because a three-character extension in a Directory.GetFiles
                    // pattern also matches longer extensions such as .tmpx.
                    if (!Path.GetExtension(tempFilePath).Equals(TempFileExtension, StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }
                    // Files written within the last five minutes are kept, since another save may
                    // still be using its temp file.
                    if (File.GetLastWriteTimeUtc(tempFilePath) < threshold)
                    {
                        File.Delete(tempFilePath);
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        private static void ReplaceFile(string tempFilePath, string filePath, int retryCount)
        {
            int attempts = Math.Max(1, retryCount);
            for (int i = 0; i < attempts; i++)
            {
                try
                {
                    // File.Replace needs an existing destination, so a first save moves the temp
                    // file instead; the null backup argument means Replace keeps no copy of the
                    // old file.
                    if (File.Exists(filePath))
                    {
                        File.Replace(tempFilePath, filePath, null);
                    }
                    else
                    {
                        File.Move(tempFilePath, filePath);
                    }
                }
                catch (IOException) when (i < attempts - 1)
                {
                    // IOExceptions other than the last are retried after 100 ms.
                    Thread.Sleep(RetryIntervalMilliseconds);
                    continue;
                }
                catch (Exception e)
                {
                    // Reached for non-IO errors and for the final IOException. If the error shows
                    // that in-place replacement is unsupported, the copy fallback is tried;
                    // otherwise, or if the copy fails, the temp file is removed and the original
                    // exception rethrown.
                    if (IsAtomicReplacementUnsupported(e) && TryCopyOver(tempFilePath, filePath))
                    {
                        break;
                    }
                    DeleteFile(tempFilePath);
                    throw;
                }
                break;
            }
        }

        /// <summary>
        /// NotSupportedException and UnauthorizedAccessException always count as unsupported, an
        /// IOException counts only with one of the three HResult constants, and any other exception
        /// never counts.
        /// </summary>
        private static bool IsAtomicReplacementUnsupported(Exception e)
        {
            if (e is NotSupportedException)
            {
                return true;
            }
            if (e is UnauthorizedAccessException)
            {
                return true;
            }
            if (!(e is IOException ioException))
            {
                return false;
            }
            return ioException.HResult == ErrorInvalidFunction ||
                   ioException.HResult == ErrorNotSameDevice ||
                   ioException.HResult == ErrorNotSupported;
        }

        /// <summary>
        /// Non-atomic fallback: it keeps a .bak copy of the current target, copies the temp file
        /// over the target, then deletes both the temp file and the backup. If any step fails, it
        /// restores from the backup and returns false, leaving the temp file for the caller to
        /// delete.
        /// </summary>
        private static bool TryCopyOver(string tempFilePath, string filePath)
        {
            FileAttributes attributes = default;
            bool readOnlyCleared = false;
            string backupFilePath = filePath + BackupFileExtension;
            bool backupCreated = false;
            try
            {
                if (File.Exists(filePath))
                {
                    attributes = File.GetAttributes(filePath);
                    // A read-only target would make the overwriting copy fail, so the flag is
                    // cleared here and restored in finally.
                    if ((attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                    {
                        File.SetAttributes(filePath, attributes & ~FileAttributes.ReadOnly);
                        readOnlyCleared = true;
                    }
                    // The backup goes to the target path plus .bak, for example
                    // ApplicationSetting.bak, and overwrites any older backup.
                    File.Copy(filePath, backupFilePath, true);
                    backupCreated = true;
                }
                File.Copy(tempFilePath, filePath, true);
                DeleteFile(tempFilePath);
                if (backupCreated)
                {
                    DeleteFile(backupFilePath);
                }
                // Because no exception is passed, this message is written at most once per
                // process.
                WriteCriticalLog("Replaced the setting file without an atomic replacement.", null);
                return true;
            }
            catch (Exception)
            {
                if (backupCreated)
                {
                    try
                    {
                        // The restore is best effort; its error is swallowed so the caller still
                        // receives false.
                        File.Copy(backupFilePath, filePath, true);
                    }
                    catch (Exception)
                    {
                    }
                }
                return false;
            }
            finally
            {
                if (readOnlyCleared)
                {
                    try
                    {
                        // Puts back the original attributes, including read-only, whether or not
                        // the copy succeeded.
                        File.SetAttributes(filePath, attributes);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Used on cleanup paths; a missing file or an error is ignored so it never hides the
        /// exception being handled.
        /// </summary>
        private static void DeleteFile(string filePath)
        {
            try
            {
                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The caller attributes fill in the calling file, member and line automatically for the
        /// log entry.
        /// </summary>
        internal static void WriteCriticalLog(string message, Exception e,
            [System.Runtime.CompilerServices.CallerFilePath] string callerFilePath = "",
            [System.Runtime.CompilerServices.CallerMemberName] string callerMethod = "",
            [System.Runtime.CompilerServices.CallerLineNumber] int callerLineNumber = 0)
        {
            try
            {
                // Without an exception the entry is a LogCritical event with just the message;
                // with one it is ExceptionCritical, and the type name is appended, for example
                // "Failed to save ApplicationSetting. IOException".
                LogOutput.Event logEvent = e == null ? LogOutput.Event.LogCritical : LogOutput.Event.ExceptionCritical;
                string logDetailMessage = e == null ? message : message + " " + e.GetType().Name;
                lock (loggedDetails)
                {
                    // Add returns false for text already seen, so each distinct text is logged at
                    // most once per process; the exception's own message is left out, so different
                    // errors of the same type share one entry.
                    if (!loggedDetails.Add(logDetailMessage))
                    {
                        return;
                    }
                }
                // Any failure while logging is swallowed so it cannot turn an already handled
                // settings error into a crash.
                LogOutput.LogWriteAsync(logEvent, logDetailMessage, 8u, null, null, "", "", "", 0, 0, callerFilePath, callerMethod, callerLineNumber);
            }
            catch (Exception)
            {
            }
        }
    }
}
