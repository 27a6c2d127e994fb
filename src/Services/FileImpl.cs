/*
 * Wraps a FileInfo as an IFile, exposing its full path, name, timestamps and size, and reporting a
 * parent lookup as a FileSystemResult instead of throwing.
 */
using System;
using System.IO;
using Elravo.UI.Core.Services;

namespace Elravo.UI.Wpf.Services
{
    public class FileImpl : IFile
    {
        private FileInfo fileInfo;
        public FileImpl(FileInfo fileInfo)
        {
            this.fileInfo = fileInfo;
        }

        /// <summary>
        /// Two files are equal when their full paths match under ordinal, case-sensitive string
        /// comparison; a null argument is never equal.
        /// </summary>
        public bool Equals(IFile obj)
        {
            if (obj == null)
            {
                return false;
            }
            return Path == obj.Path;
        }

        public string Path
        {
            get
            {
                return fileInfo.FullName;
            }
        }

        public string Name
        {
            get
            {
                return fileInfo.Name;
            }
        }

        public bool IsShortcut
        {
            get
            {
                // A plain file wrapper always reports false; ShortcutImpl is the type that reports
                // true.
                return false;
            }
        }

        public FileSystemResult<IDirectory> GetParent()
        {
            FileSystemError error;
            IDirectory directory;
            try
            {
                // A null Directory gives a null parent with error None; access denial maps to
                // AccessDenied and any other exception to Unknown.
                var directoryInfo = fileInfo.Directory;
                if (directoryInfo == null)
                {
                    directory = null;
                }
                else
                {
                    directory = new DirectoryImpl(directoryInfo);
                }
                error = FileSystemError.None;
            }
            catch (System.UnauthorizedAccessException)
            {
                error = FileSystemError.AccessDenied;
                directory = null;
            }
            catch (System.Exception)
            {
                error = FileSystemError.Unknown;
                directory = null;
            }
            return new FileSystemResult<IDirectory>(directory, error);
        }

        public DateTime CreationTime
        {
            get
            {
                return fileInfo.CreationTime;
            }
        }

        public DateTime UpdatedTime
        {
            get
            {
                return fileInfo.LastWriteTime;
            }
        }

        public long Length
        {
            get
            {
                return fileInfo.Length;
            }
        }

        public void Refresh()
        {
            try
            {
                // A fresh FileInfo for the same path replaces the cached one, so later reads of
                // times and length reflect the file's current state; if creating it throws, the
                // previous instance stays in place.
                var refreshedFileInfo = new FileInfo(Path);
                fileInfo = refreshedFileInfo;
            }
            catch
            {
            }
        }
    }
}
