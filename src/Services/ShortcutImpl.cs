/*
 * Presents a Windows shortcut file as an IDirectory whose path is the shortcut's target folder.
 * The constructor reads the target once through the Windows Script Host COM object. Name and
 * timestamps come from the shortcut file itself, while Path, HasParent, HasTarget and GetParent
 * use the target.
 */
using System;
using System.IO;
using Elravo.UI.Core.Services;

namespace Elravo.UI.Wpf.Services
{
    public  class ShortcutImpl : IDirectory
    {

        private FileInfo shortcutFileInfo;

        /// <summary>
        /// Stays null when the shortcut cannot be read; Path then returns null and HasTarget
        /// returns false.
        /// </summary>
        private DirectoryInfo targetDirectoryInfo;
        public ShortcutImpl(FileInfo shortcutFileInfo)
        {
            this.shortcutFileInfo = shortcutFileInfo;

            var shell = new IWshRuntimeLibrary.IWshShell_Class();
            try
            {
                // CreateShortcut on an existing shortcut path loads its stored properties, so
                // TargetPath gives the saved target; any exception in this block leaves the target
                // unset.
                var shortcut = (IWshRuntimeLibrary.IWshShortcut_Class)shell.CreateShortcut(shortcutFileInfo.FullName);
                if (shortcut != null)
                {
                    var targetDirectoryInfo = new DirectoryInfo(shortcut.TargetPath);
                    if (targetDirectoryInfo != null)
                    {
                        this.targetDirectoryInfo = targetDirectoryInfo;
                    }
                }
            }
            catch
            {
            }
        }

        public bool Equals(IDirectory obj)
        {
            if (obj == null)
            {
                return false;
            }
            // Shortcuts compare by target path, so two shortcuts to the same folder are equal.
            return Path == obj.Path;
        }

        public string Path
        {
            get
            {
                if (targetDirectoryInfo == null)
                {
                    return null;
                }
                return targetDirectoryInfo.FullName;
            }
        }

        public string Name
        {
            get
            {
                if (shortcutFileInfo == null)
                {
                    return null;
                }
                // Example: a shortcut file named Photos.lnk gives the name Photos.
                return System.IO.Path.GetFileNameWithoutExtension(shortcutFileInfo.Name);
            }
        }

        public bool IsShortcut
        {
            get
            {
                return true;
            }
        }

        public bool HasParent
        {
            get
            {
                // A target that could not be read in the constructor has no parent.
                return targetDirectoryInfo != null && targetDirectoryInfo.Parent != null;
            }
        }

        public bool HasTarget
        {
            get
            {
                if (targetDirectoryInfo == null)
                {
                    return false;
                }
                // True only when the target was read and that folder exists on disk.
                return targetDirectoryInfo.Exists;
            }
        }

        public FileSystemResult<IDirectory> GetParent()
        {
            FileSystemError error;
            IDirectory directory;
            try
            {
                // With no target read, accessing Parent throws and the result carries Unknown;
                // access denial maps to AccessDenied.
                directory = new DirectoryImpl(targetDirectoryInfo.Parent);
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
                // Both timestamps describe the shortcut file, not its target folder.
                return shortcutFileInfo.CreationTime;
            }
        }

        public DateTime UpdatedTime
        {
            get
            {
                return shortcutFileInfo.LastWriteTime;
            }
        }
    }
}
