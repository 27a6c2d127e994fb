/*
 * Opens Windows file and folder pickers and turns the user's choice into paths, IFile objects or
 * IDirectory results. The public file-selection methods build a filter from FileType values
 * through the extension dictionary. They then go through one private method that shows an
 * OpenFileDialog owned by the active application window. The folder picker uses the Windows API
 * Code Pack CommonOpenFileDialog and reports its outcome as a FileSystemResult carrying an error
 * code. After a dialog closes, the window that was active before it opened is activated again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Elravo.UI.Core.Services;
using System.Windows;
using Microsoft.Win32;
using Microsoft.WindowsAPICodePack.Dialogs;
using Elravo.UI.Core.ValueObjects;
using Elravo.UI.Core.DisplayObjects;
using Elravo.UI.Wpf.Properties;

namespace Elravo.UI.Wpf.Services
{
    public class ExternalFileOpenService : IExternalFileOpenService
    {
        /* FileTypeに対応した拡張子フィルター用拡張子文字列ディクショナリ */
        private Dictionary<FileType, string> fileExtentionFilterDictionary;

        public ExternalFileOpenService()
        {
            // Each pattern string ends with a semicolon so GetFilter can join entries by plain
            // concatenation; a FileType missing from this table contributes nothing to a filter.
            fileExtentionFilterDictionary = new Dictionary<FileType, string>() {
                {FileType.BMP, "*.bmp;"},
                {FileType.JPEG, "*.jpg;*.jpeg;"},
                {FileType.TIFF, "*.tif;*.tiff;"},
                {FileType.PNG, "*.png;"},
                {FileType.GIF, "*.gif;"},
                {FileType.XPS, "*.xps;"},
                {FileType.PDF, "*.pdf;"},
                {FileType.DOC, "*.doc;*.docx;"},
                {FileType.XLS, "*.xls;*.xlsx;"},
                {FileType.PPT, "*.ppt;*.pptx;"},
                {FileType.TXT, "*.txt;*.text;"},
                {FileType.EXE, "*.exe;"}
            };
        }

        /// <summary>
        /// Builds a single-entry dialog filter of the form "name|patterns", with patterns in list
        /// order. Example: JPEG and PNG with the name "Photos" give "Photos|*.jpg;*.jpeg;*.png;".
        /// Unmapped types are skipped, so an empty or fully unmapped list yields "Photos|" with no
        /// patterns.
        /// </summary>
        private string GetFilter(List<FileType> fileTypeList, string filterName)
        {
            string filterString = "";

            foreach (FileType fileType in fileTypeList)
            {
                if (fileExtentionFilterDictionary.ContainsKey(fileType))
                {
                    filterString += fileExtentionFilterDictionary[fileType];
                }
            }
            return string.Format("{0}|{1}", filterName, filterString);
        }

        public List<string> GetSelectFileList(List<FileType> fileTypeList, bool allowMultiSelection, PrintMode printMode)
        {
            // Only SINGLE_PHOTO selects the photo filter label; every other print mode gets the
            // document label.
            string filterName = (printMode.Equals(PrintMode.SINGLE_PHOTO)) ? Properties.Resources.PRT_PRINT_FILE_PHOTO :
                Properties.Resources.PRT_PRINT_FILE_DOCUMENT;
            string dialogTitle = Properties.Resources.PRT_SELECT_FILE_TITLE;
            return GetSelectFileList(fileTypeList, allowMultiSelection, filterName, dialogTitle);
        }
        private List<string> GetSelectFileList(List<FileType> fileTypeList, bool allowMultiSelection, string filterName, string dialogTitle = null)
        {
            List<string> resultList = new List<string>();

            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = GetFilter(fileTypeList, filterName);
            if (!string.IsNullOrEmpty(dialogTitle))
            {
                dialog.Title = dialogTitle;
            }
            dialog.Multiselect = allowMultiSelection;
            // Getting the foucused window in app screen as DPDefaultDialog onwer
            var currentWindow = Application.Current.Windows.OfType<Window>().
                SingleOrDefault(w => w.IsActive);
            // SingleOrDefault yields null when no window is active, and then no owner is passed.
            // ShowDialog returns a nullable bool, so only an explicit true counts, and a cancelled
            // dialog leaves the result list empty.
            if (dialog.ShowDialog(currentWindow) == true)
            {
                // FileNames holds every chosen path, or just one when Multiselect is off.
                foreach (string fileName in dialog.FileNames)
                {
                    resultList.Add(fileName);
                }
            }
            // This gives focus back to the owner window after the dialog closes, if a window was
            // active.
            if (currentWindow != null)
            {
                currentWindow.Activate();
            }
            return resultList;
        }

        public string GetSelectedApplication()
        {
            string filterName = "(*.exe)";
            List<FileType> fileTypeList = new List<FileType>() { FileType.EXE };
            bool allowMultiSelection = false;
            // Single-selection pick restricted to .exe files; FirstOrDefault gives null when the
            // user cancels.
            return GetSelectFileList(fileTypeList, allowMultiSelection, filterName).FirstOrDefault();
        }

        public List<IFile> GetSelectFiles(List<FileType> fileTypeList, bool allowMultiSelection, PrintMode printMode)
        {
            // Each selected path is wrapped in a FileImpl; a cancelled dialog produces an empty
            // list.
            return (from path in GetSelectFileList(fileTypeList, allowMultiSelection, printMode)
                    select new FileImpl(new FileInfo(path))).ToList<IFile>();
        }

        public FileSystemResult<IDirectory> GetSelectDirectory(string defaultDirectoryPath)
        {
            var currentWindow = Application.Current.Windows.OfType<Window>().
                        SingleOrDefault(w => w.IsActive);

            using (var dialog = new CommonOpenFileDialog())
            {
                dialog.IsFolderPicker = true;
                dialog.EnsureReadOnly = false;
                dialog.AllowNonFileSystemItems = false;
                dialog.DefaultDirectory = defaultDirectoryPath;
                dialog.InitialDirectory = defaultDirectoryPath;

                // Activation happens before the result is examined, so focus returns to the
                // captured window whether the user confirmed or cancelled.
                var result = dialog.ShowDialog(currentWindow);
                if (currentWindow != null)
                {
                    currentWindow.Activate();
                }

                if (result == CommonFileDialogResult.Ok)
                {
                    string selectedPath = dialog.FileName;
                    try
                    {
                        // PathTooLongException is caught before the general handler so it maps to
                        // its own error code; any other failure while wrapping the chosen path
                        // reports Unknown.
                        return new FileSystemResult<IDirectory>(new DirectoryImpl(new DirectoryInfo(selectedPath)), FileSystemError.None);
                    }
                    catch (System.IO.PathTooLongException)
                    {
                        return new FileSystemResult<IDirectory>(null, FileSystemError.PathTooLong);
                    }
                    catch (System.Exception)
                    {
                        return new FileSystemResult<IDirectory>(null, FileSystemError.Unknown);
                    }
                }
                else
                {
                    // A cancelled dialog is reported as a null directory with error None, so a
                    // caller tells cancel from failure by the error code.
                    return new FileSystemResult<IDirectory>(null, FileSystemError.None);
                }
            }
        }
        public IDirectory GetDirectory(string path)
        {
            // Wraps the parent of the given path; for example, C:\a\b.txt gives the directory
            // C:\a.
            return new DirectoryImpl(Directory.GetParent(path));
        }
        public IDirectory GetDirectory(IFile file)
        {
            // Delegates to the path overload, so the directory that contains the file is returned.
            return GetDirectory(file.Path);
        }
    }
}
