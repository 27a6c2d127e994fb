// Stand-in for the Windows API Code Pack's common open dialog (Microsoft.WindowsAPICodePack.Dialogs),
// as far as the program uses it: picking a folder, shown with the Windows Forms folder browser.
using System;
using System.Windows;
using System.Windows.Interop;
using Forms = System.Windows.Forms;

namespace Microsoft.WindowsAPICodePack.Dialogs
{
    public enum CommonFileDialogResult
    {
        None,
        Ok,
        Cancel,
    }

    public sealed class CommonOpenFileDialog : IDisposable
    {
        private readonly Forms.FolderBrowserDialog dialog = new Forms.FolderBrowserDialog();

        /// <summary>Only folders can be picked (the only mode there is here).</summary>
        public bool IsFolderPicker { get; set; }

        public bool EnsureReadOnly { get; set; }

        public bool AllowNonFileSystemItems { get; set; }

        /// <summary>The folder shown when no initial folder is given.</summary>
        public string DefaultDirectory { get; set; }

        public string InitialDirectory { get; set; }

        /// <summary>The picked folder.</summary>
        public string FileName => dialog.SelectedPath;

        public CommonFileDialogResult ShowDialog(Window ownerWindow)
        {
            dialog.SelectedPath = string.IsNullOrEmpty(InitialDirectory) ? DefaultDirectory : InitialDirectory;
            var owner = ownerWindow == null ? null : new Owner(new WindowInteropHelper(ownerWindow).Handle);
            return dialog.ShowDialog(owner) == Forms.DialogResult.OK ? CommonFileDialogResult.Ok : CommonFileDialogResult.Cancel;
        }

        public void Dispose()
        {
            dialog.Dispose();
        }

        private sealed class Owner : Forms.IWin32Window
        {
            public Owner(IntPtr handle)
            {
                Handle = handle;
            }

            public IntPtr Handle { get; }
        }
    }
}
