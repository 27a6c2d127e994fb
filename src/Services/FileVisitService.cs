using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using Elravo.UI.Core.Services;


namespace Elravo.UI.Wpf.Services
{
    /// <summary>
    /// Lists folder contents for browsing. It skips hidden entries and reparse points, and lists
    /// only those .lnk shortcuts whose HasTarget is true.
    /// </summary>
    public class FileVisitService : IFileVisitService
    {
        private static readonly string shortcutExtension = ".lnk";
        /// <summary>
        /// Files are listed only to find shortcuts. If only the file listing fails, the folders are
        /// still returned with error None.
        /// </summary>
        public FileSystemResult<IEnumerable<IDirectory>> EnumerateDirectories(IDirectory targetDirectory)
        {
            var directoryInfo = new DirectoryInfo(targetDirectory.Path);
            var dirResult = this.EnumerateDirectoryInfo(directoryInfo);

            // ファイル列挙時にエラーが発生しても、ディレクトリ自体を返すようにする
            if (dirResult.Error == FileSystemError.None)
            {
                var fileResult = this.EnumerateFileInfo(directoryInfo);
                // Lazy sequence. The attribute checks run, and their errors are skipped, only when
                // the caller iterates.
                return new FileSystemResult<IEnumerable<IDirectory>>(GetIDirectoryEnumerable(dirResult.Value, fileResult.Value), FileSystemError.None);
            }
            
            return new FileSystemResult<IEnumerable<IDirectory>>(Enumerable.Empty<IDirectory>(), dirResult.Error);
        }

        private IEnumerable<IDirectory> GetIDirectoryEnumerable(IEnumerable<DirectoryInfo> dirs , IEnumerable<FileInfo> files)
        {
            foreach(var info in dirs)
            {
                bool isValidDirectory;
                try
                {
                     // The attribute read can throw per entry, so one unreadable folder is skipped
                     // without ending the whole listing.
                     isValidDirectory = !IsReparsePoint(info) && !IsHidden(info);
                }
                catch
                {
                    // e.g., UnauthorizedAccessException before DemandListFilesPermission
                    continue;
                }

                if (isValidDirectory)
                {
                    yield return new DirectoryImpl(info);
                }
            }

            foreach (var info in files)
            {
                if(!string.Equals(info.Extension, shortcutExtension, StringComparison.OrdinalIgnoreCase))
                {
                    continue; // ショートカット以外はディレクトリリストに含めない
                }
                var linkInfo = new ShortcutImpl(info);
                if(linkInfo.HasTarget)
                {
                    yield return linkInfo;
                }
            }
        }

        private FileSystemResult<IEnumerable<DirectoryInfo>> EnumerateDirectoryInfo(DirectoryInfo info)
        {
            FileSystemError fileSystemError;
            IEnumerable<DirectoryInfo> resultDirectory;
            try
            {
                // The IOException path just repeats the call once. A second IOException falls to
                // the generic catch and is reported as UnKnown.
                try {
                    resultDirectory = info.EnumerateDirectories();
                }
                catch (IOException e) {
                    resultDirectory = info.EnumerateDirectories();
                }
                catch (Exception) {
                    throw;
                }
                fileSystemError = FileSystemError.None;
            }
            catch (UnauthorizedAccessException e)
            {
                resultDirectory = Enumerable.Empty<DirectoryInfo>();
                fileSystemError = FileSystemError.AccessDenied;
            }
            catch (DirectoryNotFoundException e)
            {
                resultDirectory = Enumerable.Empty<DirectoryInfo>();
                fileSystemError = FileSystemError.DirectoryNotFound;
            }
            catch (Exception e)
            {
                resultDirectory = Enumerable.Empty<DirectoryInfo>();
                fileSystemError = FileSystemError.UnKnown;
            }
            return new FileSystemResult<IEnumerable<DirectoryInfo>>(resultDirectory, fileSystemError);
        }

        public FileSystemResult<IEnumerable<IFile>> EnumerateFiles(IDirectory targetDirectory)
        {
            var directoryInfo = new DirectoryInfo(targetDirectory.Path);
            var result = this.EnumerateFileInfo(directoryInfo);

            if (result.Error == FileSystemError.None)
            {
                return new FileSystemResult<IEnumerable<IFile>>(GetIFileEnumerable(result.Value), FileSystemError.None);
            }
            return new FileSystemResult<IEnumerable<IFile>>(Enumerable.Empty<IFile>(), result.Error);
        }

        private IEnumerable<IFile> GetIFileEnumerable(IEnumerable<FileInfo> files)
        {
            foreach (var info in files)
            {
                bool isNotHidden;
                try
                {
                    isNotHidden = !IsHidden(info);  
                }
                catch
                {
                    continue; // e.g., UnauthorizedAccessException before DemandListFilesPermission
                }

                if (isNotHidden)
                {
                    yield return new FileImpl(info);
                }
            }
        }

        private FileSystemResult<IEnumerable<FileInfo>> EnumerateFileInfo(DirectoryInfo info)
        {
            FileSystemError fileSystemError;
            IEnumerable<FileInfo> resultFile;
            try
            {
                try
                {
                    // EnumerateFiles is lazy. Errors raised later, during iteration, are not
                    // caught here.
                    resultFile = info.EnumerateFiles();
                }
                catch (IOException e)
                {
                    resultFile = info.EnumerateFiles();
                }
                catch (Exception)
                {
                    throw;
                }
                fileSystemError = FileSystemError.None;
            }
            // アクセス拒否は成功過程-空一覧
            catch (UnauthorizedAccessException e)
            {
                resultFile = Enumerable.Empty<FileInfo>();
                fileSystemError = FileSystemError.AccessDenied;
            }
            catch (Exception e)
            {
                resultFile = Enumerable.Empty<FileInfo>();
                fileSystemError = FileSystemError.UnKnown;
            }
            return new FileSystemResult<IEnumerable<FileInfo>>(resultFile, fileSystemError);
        }

        public FileSystemResult<IEnumerable<IDirectory>> GetDirectories(IDirectory targetDirectory)
        {
            FileSystemError fileSystemError;
            IEnumerable<IDirectory> fileSystems;
            try
            {
                var directoryInfo = new DirectoryInfo(targetDirectory.Path);

                IEnumerable<DirectoryInfo> enumerableDirectories;
                try
                {
                    enumerableDirectories = directoryInfo.EnumerateDirectories();
                }
                catch (IOException e)
                {
                    enumerableDirectories = directoryInfo.EnumerateDirectories();
                }
                catch (Exception)
                {
                    throw;
                }

                // Ordered by newest write first. The final order below is by UpdatedTime across
                // folders and shortcuts merged together.
                var dirs = enumerableDirectories!= null ? enumerableDirectories
                    .Where(e => !this.IsReparsePoint(e) && !this.IsHidden(e))
                    .OrderByDescending(e => e.LastWriteTime).Select(e => new DirectoryImpl(e)) : null;

                var shorcuts = GetShortcuts(targetDirectory);

                // The Where filter runs lazily during the later enumeration, so an attribute error
                // thrown then escapes this try and reaches the caller.
                fileSystems = dirs.Concat(shorcuts).OrderByDescending(e => e.UpdatedTime);
                fileSystemError = FileSystemError.None;
            }
            // アクセス拒否は成功過程-空一覧
            catch (UnauthorizedAccessException e)
            {
                fileSystems = Enumerable.Empty<IDirectory>();
                fileSystemError = FileSystemError.AccessDenied;
            }
            catch (Exception e)
            {
                fileSystems = Enumerable.Empty<IDirectory>();
                fileSystemError = FileSystemError.UnKnown;
            }
            return new FileSystemResult<IEnumerable<IDirectory>>(fileSystems, fileSystemError);
        }

        private bool IsReparsePoint(DirectoryInfo directoryInfo) {
            var isReparse = false;
            var attribute = File.GetAttributes(directoryInfo.FullName);
            if((attribute & FileAttributes.ReparsePoint) == FileAttributes.ReparsePoint) {
                isReparse = true;
            }
            return isReparse;
        }

        /// <summary>
        /// An enumeration failure is swallowed and leaves files null. Iterating filteredFiles then
        /// throws when the caller reaches the shortcuts.
        /// </summary>
        private IEnumerable<IDirectory> GetShortcuts(IDirectory targetDirectory)
        {
            IEnumerable<FileInfo> files = null;
            try
            {
                var info = new DirectoryInfo(targetDirectory.Path);
                IEnumerable<FileInfo> enumerableFiles;
                try
                {
                    enumerableFiles = info.EnumerateFiles();
                }
                catch (IOException e)
                {
                    enumerableFiles = info.EnumerateFiles();
                }
                catch (Exception)
                {
                    throw;
                }
                
                files = enumerableFiles;
            }
            catch
            {
            }

            var filteredFiles = files?.Where(e => string.Equals(e.Extension, shortcutExtension, StringComparison.OrdinalIgnoreCase));

            foreach ( var info in filteredFiles)
            {
                var linkInfo = new ShortcutImpl(new FileInfo(info.FullName));
                if (linkInfo.HasTarget)
                { 
                    yield return linkInfo;
                }
            }
        }

        public FileSystemResult<IEnumerable<IFile>> GetFiles(IDirectory targetDirectory)
        {
            FileSystemError fileSystemError;
            IEnumerable<IFile> fileSystems;
            try
            {
                var info = new DirectoryInfo(targetDirectory.Path);
                IEnumerable<FileInfo> enumerableFiles;
                try
                {
                    enumerableFiles = info.EnumerateFiles();
                }
                catch (IOException e)
                {
                    enumerableFiles = info.EnumerateFiles();
                }
                catch (Exception)
                {
                    throw;
                }

                // Also lazy. IsHidden errors are raised while the caller enumerates, outside this
                // try.
                fileSystems = enumerableFiles?
                    .Where(e => !this.IsHidden(e))
                    .OrderByDescending(e => e.LastWriteTime)
                    .Select(e => new FileImpl(e));
                fileSystemError = FileSystemError.None;
            }
            // アクセス拒否は成功過程-空一覧
            catch (UnauthorizedAccessException e)
            {
                fileSystems = Enumerable.Empty<IFile>();
                fileSystemError = FileSystemError.AccessDenied;
            }
            catch (Exception e)
            {
                fileSystems = Enumerable.Empty<IFile>();
                fileSystemError = FileSystemError.UnKnown;
            }
            return new FileSystemResult<IEnumerable<IFile>>(fileSystems, fileSystemError);
        }

        private bool IsHidden(FileSystemInfo fileInfo)
        {
            return (File.GetAttributes(fileInfo.FullName) & FileAttributes.Hidden) == FileAttributes.Hidden;
        }

        /// <summary>
        /// Returns the root of the first ready drive. If no drive is ready, the DirectoryImpl wraps
        /// null and reading its Path throws.
        /// </summary>
        public IDirectory GetAnyAvailableRootDirectory()
        {
            DriveInfo[] drives = System.IO.DriveInfo.GetDrives();
            DirectoryInfo directoryInfo = null;

            foreach (DriveInfo drive in drives)
            {
                if (drive.IsReady == true)
                {
                    directoryInfo = new DirectoryInfo(drive.RootDirectory.FullName);
                    break;
                }
            }
            return new DirectoryImpl(directoryInfo);
        }
        /// <summary>
        /// Forces finalizers to run so that handles left open by undisposed objects get released.
        /// </summary>
        public void ReleaseDirectoryHandleIfNeeded()
        {
            GC.Collect();                 // FinalizerでHandle解放を走らせる
            GC.WaitForPendingFinalizers(); // Finalizer完了を待つ
            // A second collection reclaims the objects whose finalizers have just run.
            GC.Collect();                 // 念押し
        }
    }
}
