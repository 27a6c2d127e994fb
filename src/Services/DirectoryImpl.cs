/*
 * Wraps a DirectoryInfo so a directory can be used through the IDirectory interface, reading path,
 * name, timestamps and parent from the wrapped object on each access. GetParent turns the parent
 * lookup into a FileSystemResult, mapping exceptions to FileSystemError values instead of
 * throwing. It wraps any parent in a new DirectoryImpl, so callers can walk upward one level at a
 * time. Equality compares full paths.
 */
using System;
using System.IO;
using Elravo.Common.Log;
using Elravo.UI.Core.Services;

namespace Elravo.UI.Wpf.Services
{
    public class DirectoryImpl : IDirectory
    {
        private DirectoryInfo directoryInfo;

        public DirectoryImpl(DirectoryInfo directoryInfo)
        {
            this.directoryInfo = directoryInfo;
        }

        /// <summary>
        /// Two wrappers are equal when their full paths match as exact strings, so paths differing
        /// only in letter case count as different; null is never equal.
        /// </summary>
        public bool Equals(IDirectory obj)
        {
            if (obj == null)
            {
                return false;
            }
            return this.Path == obj.Path;
        }

        public string Path
        {
            get
            {
                return this.directoryInfo.FullName;
            }
        }

        public string Name
        {
            get
            {
                return (this.directoryInfo.Name);
            }
        }

        public bool IsShortcut
        {
            get
            {
                // Plain directories are never reported as shortcuts.
                return (false);
            }
        }

        public bool HasParent
        {
            get
            {
                // False only at a root, where DirectoryInfo.Parent is null.
                return (this.directoryInfo.Parent != null);
            }
        }

        public FileSystemResult<IDirectory> GetParent()
        {
            FileSystemError fileSystemError;
            IDirectory parentDirectoryImpl;
            try
            {
                DirectoryInfo parentDirectory = this.directoryInfo.Parent;
                // A root has no parent, yet this case still reports None with a null directory, so
                // callers must check the value as well as the error.
                if (parentDirectory == null)
                {
                    parentDirectoryImpl = null;
                }
                else
                {
                    parentDirectoryImpl = new DirectoryImpl(parentDirectory);
                }
                fileSystemError = FileSystemError.None;
            }
            // アクセスできない場合
            catch (UnauthorizedAccessException)
            {
                fileSystemError = FileSystemError.AccessDenied;
                parentDirectoryImpl = null;
            }
            catch (Exception)
            {
                fileSystemError = FileSystemError.UnKnown;
                parentDirectoryImpl = null;
            }
            return new FileSystemResult<IDirectory>(parentDirectoryImpl, fileSystemError);
        }

        public DateTime CreationTime
        {
            get
            {
                return this.directoryInfo.CreationTime;
            }
        }

        public DateTime UpdatedTime
        {
            get
            {
                return this.directoryInfo.LastWriteTime;
            }
        }
    }
}
