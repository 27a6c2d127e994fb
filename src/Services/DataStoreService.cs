/*
 * Maps each kind of per-user storage to a folder and returns IDirectory wrappers for it, creating
 * folders on demand. Persistent folders sit under the roaming ApplicationData folder in
 * vendorName\appName. Temp and Cache sit in a vendorName.appName folder under the system temp
 * path. The static path properties build these paths from fixed segment names, and every public
 * getter goes through the private GetDirectory(string, bool). That method logs, creates the folder
 * if asked and, on failure, falls back to a folder with the same last name under the system temp
 * path. The other methods delete folders, with a sandbox variant limited to the three roots, and
 * read or write whole files, turning exceptions into null or FileSystemResult error codes.
 */
using System;
using System.IO;
using MvvmCross.Platform;
using Elravo.Common.Log;
using Elravo.UI.Core.Services;


namespace Elravo.UI.Wpf.Services
{
    /// <summary>
    /// The class implementing IDataStoreService.
    /// </summary>
    public class DataStoreService : IDataStoreService
    {
        /// <summary>
        /// Folder name segments. The path properties below rebuild their paths from these on every
        /// access, so changing a value points the service at a different folder and leaves existing
        /// data in the old one.
        /// </summary>
        private static readonly string vendorName = "Brother";
        private static readonly string appName = "iPS";

        static readonly string tempName = "Temp";
        static readonly string cacheName = "Cache";

        static readonly string workflowName = "WFL";
        static readonly string importWorkflowName = "Import";
        static readonly string deviceMgrName = "DevMgr";
        static readonly string deviceName = "Dev";

        static readonly string scanToAppInfoName = "ScanToAppInfo";
        static readonly string bFirstName = "BFirst";
        static readonly string Offering = "Offering";
        static readonly string warningNotificationName = "WarningNotification";
        static readonly string potosAccountName = "PotosAccount";
        static readonly string accessTokensName = "AccessToken";
        static readonly string refreshTokenName = "RefreshToken";


        /// <summary>
        /// Root for all persistent data: ApplicationData, then vendorName, then appName. It is
        /// recomputed on each access, so no path derived from it is cached.
        /// </summary>
        internal static string UserApplicationDataPath
        {
            get
            {
                return Path.Combine(Path.Combine(GetUserApplicationDataRootPath(), vendorName), appName);
            }
        }

        static string WorkflowDataPath
        {
            get { return Path.Combine(UserApplicationDataPath, workflowName); }
        }

        static string ImportWorkflowDataPath
        {
            get
            {
                return Path.Combine(WorkflowDataPath, importWorkflowName);
            }
        }

        static string DeviceMgrPath
        {
            get { return Path.Combine(UserApplicationDataPath, deviceMgrName); }
        }

        static string WarningNotificationPath
        {
            get { return Path.Combine(UserApplicationDataPath, warningNotificationName); }
        }

        static string ScanToAppInfoPath
        {
            get { return Path.Combine(UserApplicationDataPath, scanToAppInfoName); }
        }

        static string DevicePath
        {
            get { return Path.Combine(UserApplicationDataPath, deviceName); }
        }

        /// <summary>
        /// Scan-to-cloud settings use the application data root itself rather than a subfolder, so
        /// this directory is the same one GetUserApplicationDataDirectory returns.
        /// </summary>
        static string ScanToCloudSettingPath
        {
            get { return UserApplicationDataPath; }
        }
        /// <summary>
        /// Lies under the temp root, not under the application data root, so it shares a tree with
        /// GetTempDirectory and GetCacheDirectory.
        /// </summary>
        string BFirstPath
        {
            get { return Path.Combine(UserTempDataPath, bFirstName); }
        }

        static string GetOfferingPath
        {
            get { return Path.Combine(UserApplicationDataPath, Offering); }
        }

        static string PotosAccountPath
        {
            get { return Path.Combine(UserApplicationDataPath, potosAccountName); }
        }

        static string UserTempDataPath
        {
            get
            {
                return Path.Combine(GetUserTempAppPath(), tempName);
            }
        }

        static string UserCacheDataPath
        {
            get
            {
                return Path.Combine(GetUserTempAppPath(), cacheName);
            }
        }

        static string GetUserApplicationDataRootPath()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
        }

        /// <summary>
        /// Gets the user temp application data path.
        /// </summary>
        /// <returns>The user temp application data path.</returns>
        static string GetUserTempAppPath()
        {
            // Appends '.' and appName to the combined string instead of adding another path
            // segment. The result is one folder named vendorName.appName directly inside the
            // system temp folder, and Temp and Cache are subfolders of it.
            return Path.Combine(GetUserTempRootPath(), vendorName) + '.' + appName;
        }

        /// <summary>
        /// Gets the root path for storing user temp data.
        /// </summary>
        /// <returns>The root path for storing user temp data.</returns>
        static string GetUserTempRootPath()
        {
            return Path.GetTempPath();
        }

        /// <summary>
        /// Every public getter passes createIfNotExists as true, and on that path GetDirectory
        /// never returns null: it either creates the folder or falls back to a temp location.
        /// </summary>
        public IDirectory GetUserApplicationDataDirectory()
        {
            return GetDirectory(UserApplicationDataPath, true);
        }

        public IDirectory GetWorkflowDataDirectory()
        {
            return GetDirectory(WorkflowDataPath, true);
        }

        public IDirectory GetImportWorkflowDataDirectory()
        {
            return GetDirectory(ImportWorkflowDataPath, true);
        }

        public IDirectory GetDeviceMgrDirectory()
        {
            return GetDirectory(DeviceMgrPath, true);
        }

        public IDirectory GetWarningNotificationDirectory()
        {
            return GetDirectory(WarningNotificationPath, true);
        }

        public IDirectory GetScanToAppInfoDirectory()
        {
            return GetDirectory(ScanToAppInfoPath, true);
        }

        public IDirectory GetDeviceDirectory()
        {
            return GetDirectory(DevicePath, true);
        }

        public IDirectory GetBFirstDirectory()
        {
            return GetDirectory(BFirstPath, true);
        }

        public IDirectory GetScanToCloudSettingDirectory()
        {
            return GetDirectory(ScanToCloudSettingPath, true);
        }

        public IDirectory GetTempDirectory()
        {
            return GetDirectory(UserTempDataPath, true);
        }

        public IDirectory GetCacheDirectory()
        {
            return GetDirectory(UserCacheDataPath, true);
        }

        public IDirectory GetOfferingDirectory()
        {
            return GetDirectory(GetOfferingPath, true);
        }

        public IDirectory GetPotosAccountDirectory()
        {
            return GetDirectory(PotosAccountPath, true);
        }

        public IDirectory GetAccessTokensDirectory()
        {
            // Access tokens and the refresh token each get their own subfolder of
            // PotosAccountPath. DirectoryInfo.Create builds any missing parents, so the account
            // folder is created along with either one.
            return GetDirectory(Path.Combine(PotosAccountPath, accessTokensName), true);
        }

        public IDirectory GetRefreshTokenDirectory()
        {
            return GetDirectory(Path.Combine(PotosAccountPath, refreshTokenName), true);
        }

        public IDirectory GetDirectory(IDirectory parent, string directoryName, bool createIfNotExists)
        {
            // Creation and fallback behave exactly as in the private GetDirectory(string, bool),
            // including returning null when the folder is missing and createIfNotExists is false.
            var path = Path.Combine(parent.Path, directoryName);

            return GetDirectory(path, createIfNotExists);
        }

        public bool DeleteDirectory(IDirectory directory)
        {
            try
            {
                // Deletes recursively, with all contents. A folder that is already gone counts as
                // success, so true means the folder no longer exists. Any other failure, such as a
                // file in use, returns false and can leave the folder partly deleted.
                Directory.Delete(directory.Path, true);
                return true;
            }
            catch (DirectoryNotFoundException)
            {
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool DeleteSandboxDirectory(IDirectory directory)
        {
            // Returns false before touching the disk unless the path passes IsSandboxDirectory, so
            // false covers both a rejected path and a failed delete.
            if (!IsSandboxDirectory(directory))
            {
                return false;
            }

            return DeleteDirectory(directory);
        }

        bool IsSandboxDirectory(IDirectory directory)
        {
            string path;
            try
            {
                // GetFullPath resolves relative paths and '..' segments, and trimming trailing
                // separators makes "X\" and "X" compare equal. A path that GetFullPath rejects is
                // treated as outside the sandbox.
                path = Path.GetFullPath(directory.Path).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            }
            catch (Exception)
            {
                return false;
            }
            // The path is normalised first and must be one of these roots or lie beneath one of
            // them at a separator boundary.
            if(IsSameOrUnder(path, UserApplicationDataPath) ||
               IsSameOrUnder(path, UserTempDataPath) ||
               IsSameOrUnder(path, UserCacheDataPath))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Accepts the root itself or any path that starts with the root followed by a separator,
        /// ignoring case. For a root ending in \Cache, both ...\Cache and ...\Cache\x pass, but
        /// ...\CacheOld fails because the character after the root is not a separator. Because the
        /// root itself passes, a whole root folder can be deleted through DeleteSandboxDirectory.
        /// </summary>
        private static bool IsSameOrUnder(string path, string root)
        {
            root = Path.GetFullPath(root).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            return path.Equals(root, StringComparison.OrdinalIgnoreCase) ||
                   path.StartsWith(root + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Central lookup behind every getter. A missing folder is created only when
        /// createIfNotExists is true, otherwise null is returned. DirectoryInfo.Create also builds
        /// any missing parent folders.
        /// </summary>
        IDirectory GetDirectory(string path, bool createIfNotExists)
        {
            // The log write is not awaited, so the lookup continues without waiting for logging to
            // finish.
            LogOutput.LogWriteAsync(LogOutput.Event.Ja, "In GetDirectory " + path)
                .ConfigureAwait(false);
            try
            {
                System.IO.DirectoryInfo di = new DirectoryInfo(path);
                if (!di.Exists)
                {
                    if (createIfNotExists == false)
                    {
                        return null;
                    }
                    di.Create();
                }

                return new DirectoryImpl(di);
            }
            catch (Exception ex)
            {
                try
                {
                    LogOutput.LogWriteAsync(LogOutput.Event.Ja, $"Exception in GetDirectory {path}-{ex}", LogOutput.oc(path, ex))
                        .ConfigureAwait(false);

                    // The fallback keeps only the last path segment and places it directly in the
                    // system temp folder: a failing ...\appName\DevMgr becomes <temp>\DevMgr.
                    // Stores whose paths end in the same name therefore share one fallback folder.
                    string pathFile = Path.Combine(Path.GetTempPath(),  Path.GetFileName(path));

                    System.IO.DirectoryInfo di = new DirectoryInfo(pathFile);
                    if (!di.Exists)
                    {
                        if (createIfNotExists == false)
                        {
                            return null;
                        }
                        di.Create();
                    }

                    LogOutput.LogWriteAsync(LogOutput.Event.Ja, $"New directory by Exception in GetDirectory {path}-{pathFile}", LogOutput.oc(di, path))
                        .ConfigureAwait(false);

                    return new DirectoryImpl(di);

                }
                catch (Exception ex2)
                {
                    LogOutput.LogWriteAsync(LogOutput.Event.Ja, $"Exception 2 in GetDirectory {path}-{ex}", LogOutput.oc(path, ex, ex2))
                        .ConfigureAwait(false);
                }

                // Last resort when the fallback also fails. It wraps the system temp folder itself
                // without checking that it exists, even when createIfNotExists is false, so this
                // step never yields null.
                return new DirectoryImpl(new System.IO.DirectoryInfo(Path.GetTempPath()));
            }
        }

        /// <summary>
        /// Saves the specified file on the specified directory.
        /// </summary>
        /// <param name="directory">The directory that includes file.</param>
        /// <param name="filename">The file name.</param>
        /// <param name="bytes">The bytes.</param>
        /// <returns>The operation result.</returns>
        public FileSystemResult<bool> WriteToFile(IDirectory directory, string filename, byte[] bytes)
        {
            // Writes the whole array and replaces any existing file with that name. The target
            // folder must already exist, because this method does not create it. Handler order
            // matters: DirectoryNotFoundException and PathTooLongException derive from
            // IOException, and ArgumentNullException derives from ArgumentException, so each must
            // come before its base class or the more general code would be reported.
            try
            {
                string filePath = Path.Combine(directory.Path, filename);
                File.WriteAllBytes(filePath, bytes);
                return new FileSystemResult<bool>(true);
            }
            catch (DirectoryNotFoundException)
            {
                return new FileSystemResult<bool>(false, FileSystemError.DirectoryNotFound);
            }
            catch (PathTooLongException)
            {
                return new FileSystemResult<bool>(false, FileSystemError.PathTooLong);
            }
            catch (NotSupportedException)
            {
                return new FileSystemResult<bool>(false, FileSystemError.NotSupportedPath);
            }
            catch (UnauthorizedAccessException)
            {
                return new FileSystemResult<bool>(false, FileSystemError.AccessDenied);
            }
            catch (ArgumentNullException)
            {
                return new FileSystemResult<bool>(false, FileSystemError.ParameterNull);
            }
            catch (ArgumentException)
            {
                return new FileSystemResult<bool>(false, FileSystemError.InvalidCharacterInPath);
            }
            catch (IOException)
            {
                // Any other IOException, such as a file held open by another process, ends up
                // here.
                return new FileSystemResult<bool>(false, FileSystemError.IOException);
            }
            catch (Exception)
            {
                // Anything not matched above, including a NullReferenceException from a null
                // directory, is reported as Other.
                return new FileSystemResult<bool>(false, FileSystemError.Other);
            }
        }

        /// <summary>
        /// Reads the bytes of specified file on the specified directory.
        /// </summary>
        /// <param name="directory">The directory that includes file.</param>
        /// <param name="filename">The file name.</param>
        /// <returns>The bytes if success, otherwise null.</returns>
        public byte[] ReadFromFile(IDirectory directory, string filename)
        {
            try
            {
                // Any failure, from a missing file to a null directory, becomes null, so callers
                // cannot tell a missing file from an unreadable one. An existing empty file gives
                // a zero-length array, not null.
                var filePath = Path.Combine(directory.Path, filename);
                return File.ReadAllBytes(filePath);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Saves the specified file on the specified directory.
        /// </summary>
        /// <param name="directory">The directory that includes file.</param>
        /// <param name="filename">The file name.</param>
        /// <param name="stream">The stream to be saved</param>
        /// <returns>The operation result.</returns>
        public async System.Threading.Tasks.Task<FileSystemResult<bool>> WriteToFile(IDirectory directory, string filename, Stream stream)
        {
            try
            {
                // File.Create truncates an existing file. The copy starts at the stream's current
                // position, and the stream is neither rewound nor disposed here. If the copy fails
                // midway, the partly written file stays on disk. This overload has no
                // ArgumentException handlers, so a bad file name or a null argument is reported as
                // Other.
                string filePath = Path.Combine(directory.Path, filename);
                using (var fileStream = File.Create(filePath))
                {
                    await stream.CopyToAsync(fileStream);
                }
                return new FileSystemResult<bool>(true);
            }
            catch (DirectoryNotFoundException)
            {
                return new FileSystemResult<bool>(false, FileSystemError.DirectoryNotFound);
            }
            catch (PathTooLongException)
            {
                return new FileSystemResult<bool>(false, FileSystemError.PathTooLong);
            }
            catch (NotSupportedException)
            {
                return new FileSystemResult<bool>(false, FileSystemError.NotSupportedPath);
            }
            catch (UnauthorizedAccessException)
            {
                return new FileSystemResult<bool>(false, FileSystemError.AccessDenied);
            }
            catch (IOException)
            {
                return new FileSystemResult<bool>(false, FileSystemError.IOException);
            }
            catch (Exception)
            {
                return new FileSystemResult<bool>(false, FileSystemError.Other);
            }
        }
    }
}
