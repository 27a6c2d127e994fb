/*
 * Wraps System.IO calls so that failures of delete, copy, move, open and read come back as false,
 * null or a FileSystemError result rather than as exceptions. Copy and Move translate each
 * exception type into a FileSystemError, and Copy also detects a full disk from the Win32 code
 * carried in the IOException's HResult. GetFileStream retries opening up to ten times to get past
 * short sharing conflicts, and ReadAllBytesInFile reads through that method. GetDirectory falls
 * back to the common documents folder and then to a root directory from IFileVisitService when a
 * path cannot be wrapped.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using Elravo.Common.Error;
using Elravo.Common.Log;
using Elravo.UI.Core.Services;
using MvvmCross.Platform;
using SpecialFolderService = Elravo.UI.Wpf.Services.SpecialFolderService;

namespace Elravo.UI.Wpf.Services
{
    public class FileService : IFileService
    {
        /// <summary>
        /// GetFileStream looks modes up here, so each FileOpenMode it receives needs an entry.
        /// </summary>
        private Dictionary<FileOpenMode, FileMode> fileOpenModeDictionary = new Dictionary<FileOpenMode, FileMode>()
        {
            {FileOpenMode.Append, FileMode.Append},
            {FileOpenMode.Create, FileMode.Create},
            {FileOpenMode.CreateNew, FileMode.CreateNew},
            {FileOpenMode.Open, FileMode.Open},
            {FileOpenMode.OpenOrCreate, FileMode.OpenOrCreate},
            {FileOpenMode.Truncate, FileMode.Truncate}
        };

        // Windows がディスクサイズオーバー時に返すエラーコード
        private const int ERROR_DISK_FULL = 0x70;

        /// <summary>
        /// Any exception yields false; File.Delete does not throw when the file is absent, so a
        /// missing file also returns true.
        /// </summary>
        public bool Delete(string filePath)
        {
            try
            {
                File.Delete(filePath);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// The more specific handlers must precede their base types: PathTooLong, DirectoryNotFound
        /// and FileNotFound derive from IOException, and ArgumentNullException derives from
        /// ArgumentException. Exception types not listed propagate to the caller.
        /// </summary>
        public FileSystemResult<bool> Copy(string sourceFileName, string destFileName, bool overwrite)
        {
            FileSystemError error;
            bool result;
            try
            {
                File.Copy(sourceFileName, destFileName, overwrite);
                result = true;
                error = FileSystemError.None;
            }
            catch (PathTooLongException e)
            { 
                result = false;
                error = FileSystemError.PathTooLong; 
            }
            catch (DirectoryNotFoundException e)
            {
                result = false;
                error = FileSystemError.DirectoryNotFound; 
            }
            catch (FileNotFoundException e)
            {
                result = false;
                error = FileSystemError.FileNotFound; 
            }
            catch (IOException e)
            {
                
                result = false;
                // For example an HResult of 0x80070070 masks to 0x70, matching ERROR_DISK_FULL, so
                // the result is DiskOverflow; any other code maps to IO.
                var errorCode = GetErrorCode(e.HResult);
                if (errorCode == ERROR_DISK_FULL)
                {
                    error = FileSystemError.DiskOverflow;
                }
                else
                {
                    error = FileSystemError.IO;
                }
            }
            catch (UnauthorizedAccessException e)
            { 
                result = false;
                error = FileSystemError.AccessDenied; 
            }
            catch (ArgumentNullException e)
            {
                result = false;
                error = FileSystemError.ArgumentNull; 
            }
            catch (ArgumentException e)
            {
                result = false;
                error = FileSystemError.ArgumentValue; 
            }
            catch (NotSupportedException e)
            {
                result = false;
                error = FileSystemError.NotSupported; 
            }
            return new FileSystemResult<bool>(result , error);

        }

        /// <summary>
        /// A Win32-derived HRESULT has the form 0x8007xxxx, so keeping the low 16 bits recovers the
        /// Win32 code.
        /// </summary>
        private int GetErrorCode(int hResult)
        {
            // HRESULTの下位16bitがWin32のエラーコードに対応
            return hResult & 0xFFFF;
        }

        /// <summary>
        /// Uses the same exception mapping as Copy, except that the error code is not inspected, so
        /// every remaining IOException, including a full disk or an existing destination, becomes
        /// IO.
        /// </summary>
        public FileSystemResult<bool> Move(string sourceFileName, string destFileName)
        {
            FileSystemError error;
            bool result;
            try
            {
                File.Move(sourceFileName, destFileName);
                result = true;
                error = FileSystemError.None;
            }
            catch (PathTooLongException e)
            { 
                result = false;
                error = FileSystemError.PathTooLong; 
            }
            catch (DirectoryNotFoundException e)
            {
                result = false;
                error = FileSystemError.DirectoryNotFound; 
            }
            catch (FileNotFoundException e)
            {
                result = false;
                error = FileSystemError.FileNotFound; 
            }
            catch (IOException e)
            {
                result = false;
                error = FileSystemError.IO; 
            }
            catch (UnauthorizedAccessException e)
            { 
                result = false;
                error = FileSystemError.AccessDenied; 
            }
            catch (ArgumentNullException e)
            {
                result = false;
                error = FileSystemError.ArgumentNull; 
            }
            catch (ArgumentException e)
            {
                result = false;
                error = FileSystemError.ArgumentValue; 
            }
            catch (NotSupportedException e)
            {
                result = false;
                error = FileSystemError.NotSupported; 
            }
            return new FileSystemResult<bool>(result , error);
        }

        public bool FileExists(string filePath)
        {
            return System.IO.File.Exists(filePath);
        }

        public bool DirectoryExists(string DirectoryPath)
        {
            return System.IO.Directory.Exists(DirectoryPath);
        }

        public bool ApplicationExists(string applicationPath)
        {
            // An application counts as present when its path is an existing file; nothing checks
            // that it is executable.
            return FileExists(applicationPath);
        }

        /// <summary>
        /// An invalid path makes the DirectoryInfo constructor throw, which sends control to the
        /// fallbacks in order: the common documents folder from SpecialFolderService, then the
        /// wrapper already held in result, then a root directory from IFileVisitService. The method
        /// can therefore return null.
        /// </summary>
        public IDirectory GetDirectory(string DirectoryPath)
        {
            IDirectory result = null;
            try
            {
                // This wrapper is kept in result and is only returned if both the requested path
                // and SpecialFolderService fail.
                result = new DirectoryImpl(new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments)));
                LogOutput.LogWriteAsync(LogOutput.Event.DEBUG, $"In GetDirectory {DirectoryPath}", 1u, null, new object[] { DirectoryPath });

                return new DirectoryImpl(new DirectoryInfo(DirectoryPath));
            }
            catch (Exception e)
            {
                LogOutput.LogWriteAsync(LogOutput.Event.ERROR, "Exception in GetDirectory set substitute Path", 8u, null, new object[] { e, DirectoryPath });
                try
                {
                    return new DirectoryImpl(new DirectoryInfo(SpecialFolderService.GetSpecialFolderPath(SpecialFolderService.SpecialFolderCSIDL.CSIDL_COMMON_DOCUMENTS)));
                }
                catch (Exception ex)
                {
                    LogOutput.LogWriteAsync(LogOutput.Event.DEBUG, $"In GetDirectory after GetSpecial Folder return substitute path {result}", 1u, null, new object[] { ex, DirectoryPath });

                    // 特殊フォルダも取得できない場合 → FileVisitServiceから取得
                    if (result == null)
                    {
                        try
                        {
                            LogOutput.LogWriteAsync(LogOutput.Event.WARN, "GetDirectory fell back to root directory", 8u, null, new object[] { DirectoryPath });
                    
                            var fileVisitService = Mvx.Resolve<IFileVisitService>();
                            var fallback = fileVisitService.GetAnyAvailableRootDirectory();
                            // A fallback with a null or empty path is ignored, leaving result
                            // null.
                            if (!string.IsNullOrEmpty(fallback?.Path))
                                result = fallback;
                        }
                        catch (Exception ex2)
                        {
                            LogOutput.LogWriteAsync(LogOutput.Event.ERROR, "Failed to get fallback directory via GetAnyAvailableRootDirectory in GetDirectory", 8u, null, new object[] { ex2 }).ConfigureAwait(false);
                        }
                    }
                    return result;
                }
            }
        }

        public bool IsReadyDrive(IDirectory directory)
        {
            // IsReady reflects media presence, so for example an optical drive with no disc
            // reports false.
            DriveInfo drive = new DriveInfo(directory.Path);

            // ドライブが準備完了かどうか
            return (drive.IsReady);
        }

        /// <summary>
        /// Only the DriveInfo constructor is used as the test: any path it accepts counts as a
        /// drive, and any path it rejects returns false.
        /// </summary>
        public bool IsDrive(IDirectory directory)
        {
            try
            {
                DriveInfo drive = new DriveInfo(directory.Path);
            }
            catch
            {
                // ドライブでない場合は例外が投げられる
                return false;
            }
            return true;
        }

        /// <summary>
        /// Open mode opens read-only and shares for reading, so concurrent readers are allowed; the
        /// other modes use the FileStream defaults. If all ten attempts fail, fs stays null and
        /// null is returned, so callers must handle it.
        /// </summary>
        public Stream GetFileStream(string filePath, FileOpenMode fileOpenMode)
        {
            FileStream fs = null;
            // PrintSettingの保存のため競合が発生しても一定時間は待機し処理を継続する
            for (var i = 0; i < 10; i++)
            {
                try
                {
                    fs = fileOpenMode == FileOpenMode.Open ? new FileStream(filePath, fileOpenModeDictionary[fileOpenMode], FileAccess.Read, FileShare.Read) : new FileStream(filePath, fileOpenModeDictionary[fileOpenMode]);
                    break;
                }
                catch(Exception)
                {
                    // 競合した場合1ms待機する
                    Task.Delay(1).Wait();
                    continue;
                }
            }

            return fs;
        }

        public string GetFileDescription(string filePath)
        {
            // A missing file returns null before any version info is read.
            if (!File.Exists(filePath)) return null;

            var fileInfo = FileVersionInfo.GetVersionInfo(filePath);

            // A file without a description resource, such as a plain text file, falls back to its
            // name with extension.
            if (String.IsNullOrEmpty(fileInfo.FileDescription))
            {
                return (new FileInfo(filePath)).Name;
            }
            else
            {
                return fileInfo.FileDescription;
            }
        }

        public string GetExternalAppDescription(string filePath, string commandLine)
        {
            // When FileAssocService identifies filePath as rundll32, the path is replaced by the
            // one it extracts from commandLine, so the description comes from that file instead.
            var fileAssocService = new FileAssocService();

            if (fileAssocService.IsRundll32Exe(filePath))
            {
                filePath = fileAssocService.GetRundll32EntityFilePath(commandLine);
            }

            return GetFileDescription(filePath);
        }

        public byte[] ReadAllBytesInFile(string filePath)
        {
            try
            {
                // The stream comes from the IFileService registered in the MvvmCross container,
                // which need not be this instance.
                var fileSystemService = Mvx.Resolve<IFileService>();
                if (fileSystemService != null && !string.IsNullOrEmpty(filePath))
                {
                    // If GetFileStream returns null after its retries, stream.Read throws
                    // NullReferenceException, which is caught below, and null is returned.
                    using (var stream = fileSystemService.GetFileStream(filePath , FileOpenMode.Open))
                    {
                        using (var memoryStream = new MemoryStream())
                        {
                            // Copies in 4 KB chunks until Read returns 0 at the end of the stream.
                            var buf = new byte[1024 * 4];
                            int readSize;
                            while ((readSize = stream.Read(buf, 0, buf.Length)) > 0)
                            {
                                memoryStream.Write(buf, 0, readSize);
                            }
                            return memoryStream.ToArray();
                        }
                    }
                }
            }
            catch (Exception e)
            {
            }
            // Reached on any exception, a null service or an empty path.
            return null;
        }
    }
}
