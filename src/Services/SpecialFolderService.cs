/*
 * Resolves Windows special folders by CSIDL through shell calls. GetSpecialFolderName gets the
 * shell display name through an item ID list, and returns an empty string when the shell cannot
 * locate the folder. GetSpecialFolderPath gets the file system path; when the shell call fails or
 * throws, it falls back to Environment.GetFolderPath and then to the public documents folder, so
 * failures end in a returned string rather than an error for its callers. The struct and the three
 * extern declarations marshal these shell calls.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using Elravo.Common.Log;

namespace Elravo.UI.Wpf.Services
{
    /// <summary>
    /// 特殊フォルダサービス
    /// </summary>
    public class SpecialFolderService
    {
        /// <summary>
        /// 特殊の定数呼び出しに利用する識別子
        /// </summary>
        public enum SpecialFolderCSIDL
        {
            /// <summary>デスクトップ</summary>
            CSIDL_DESKTOP = 0x0000,

            /// <summary>マイドキュメント</summary>
            CSIDL_PERSONAL = 0x0005,

            /// <summary>マイピクチャ</summary>
            CSIDL_MYPICTURES = 0x0027,

            /// <summary>パブリック</summary>
            CSIDL_COMMON_DESKTOP = 0x0019,

            /// <summary>パブリック</summary>
            CSIDL_COMMON_DOCUMENTS = 0x002e,

            /// <summary>パブリック</summary>
            CSIDL_COMMON_PICTURES = 0x0036,
        }

        /// <summary>パスの最大長</summary>
        private const int MAX_PATH = 260;

        /// <summary>フォルダのディレクトリ名を取得するために必要</summary>
        private static readonly uint SHGFI_DISPLAYNAME = 0x000000200;

        /// <summary>フォルダのディレクトリ名を取得するために必要</summary>
        private static readonly uint SHGFI_PIDL = 0x000000008;

        /// <summary>
        /// 特殊フォルダ名を取得する。
        /// </summary>
        /// <param name="specialFolderCSIDL">特殊フォルダのCSIDL</param>
        /// <returns>特殊フォルダ名</returns>
        public static string GetSpecialFolderName(SpecialFolderCSIDL specialFolderCSIDL)
        {
            // The pointer stays zero unless the shell allocates an item ID list. The finally below
            // frees it, and is reached only once the lookup succeeded.
            var pidl = IntPtr.Zero;

            // ディレクトリ名の取得方法https://msdn.microsoft.com/en-us/library/bb776890.aspxのサンプル.
            //// LPITEMIDLIST（ID リストへのポインタ）を取得
            if (SHGetSpecialFolderLocation(IntPtr.Zero, (int)specialFolderCSIDL, out pidl) != 0 || pidl == IntPtr.Zero)
            {
                // A non-zero result or a null list means the shell could not locate the folder.
                // ShortcutListService treats this empty string as failure.
                return string.Empty;
            }

            try
            {
                // SHGFI_PIDL makes SHGetFileInfo read its first argument as an item ID list rather
                // than a path. SHGFI_DISPLAYNAME asks for the display name, which arrives in
                // szDisplayName.
                var info = default(SHFILEINFO);

                //// LPITEMIDLIST（ID リストへのポインタ）からフォルダ情報を取得
                SHGetFileInfo(pidl, 0, ref info, (uint)Marshal.SizeOf(typeof(SHFILEINFO)), SHGFI_PIDL | SHGFI_DISPLAYNAME);

                //// ディレクトリ名を返す
                return info.szDisplayName;
            }
            finally
            {
                //// ILList のメモリを解放する
                Marshal.FreeCoTaskMem(pidl);
            }
        }
// レガシーコードのため
#pragma warning disable S112, S1148, CS0168

        /// <summary>
        /// 特殊フォルダパスを取得する。
        /// </summary>
        /// <param name="specialFolderCSIDL">特殊フォルダのCSIDL</param>
        /// <returns>特殊フォルダパス</returns>
        public static string GetSpecialFolderPath(SpecialFolderCSIDL specialFolderCSIDL)
        {
            try
            {
                LogOutput.LogWriteAsync(LogOutput.Event.In, $"In GetSpecialFolderPath {specialFolderCSIDL}", 1u, null, LogOutput.oc(specialFolderCSIDL));
                // The buffer's capacity is MAX_PATH characters, the size the shell call writes
                // into.
                StringBuilder strResult = new StringBuilder(MAX_PATH);
                // fCreate is false, so a missing folder is not created; the call only reports it.
                var ret = SHGetSpecialFolderPath(IntPtr.Zero, strResult, (int)specialFolderCSIDL, false);
                LogOutput.LogWriteAsync(LogOutput.Event.Out, $"Out GetSpecialFolderPath ret is [{ret}] {strResult} - {specialFolderCSIDL }", 1u, null, LogOutput.oc(strResult,specialFolderCSIDL));
                // A false return and an empty path are both turned into an exception, so that both
                // reach the same Environment fallback in the catch.
                if(!ret || string.IsNullOrEmpty(strResult.ToString()))
                {
                    LogOutput.LogWriteAsync(LogOutput.Event.Warning, $"Error in  GetSpecialFolderPath ret is [{ret}] resultPath [{strResult}] in empty - {specialFolderCSIDL}", 8u, null, LogOutput.oc(strResult,specialFolderCSIDL));
                    throw new ApplicationException($"Error in  GetSpecialFolderPath ret is [{ret}] resultPath [{strResult}] in empty - {specialFolderCSIDL}");
                }
                return strResult.ToString();
            }
            catch (Exception ex)
            {
                LogOutput.LogWriteAsync(LogOutput.Event.Error, $"Exception In GetSpecialFolderPath {ex.Message}", 8u, null, LogOutput.oc(ex, specialFolderCSIDL)).Wait();

                // Environmentからパス取得
                Environment.SpecialFolder specialFolder;
                // Each CSIDL maps to its matching Environment.SpecialFolder, and an unlisted value
                // falls back to Personal. Example: for CSIDL_MYPICTURES, if the shell call fails,
                // MyPictures is tried; if that is also empty, the public documents path is
                // returned, so a pictures request can yield a documents path.
                switch (specialFolderCSIDL)
                {
                    case SpecialFolderCSIDL.CSIDL_DESKTOP:
                        specialFolder = Environment.SpecialFolder.Desktop;
                        break;
                    case SpecialFolderCSIDL.CSIDL_PERSONAL:
                        specialFolder = Environment.SpecialFolder.Personal;
                        break;
                    case SpecialFolderCSIDL.CSIDL_MYPICTURES:
                        specialFolder = Environment.SpecialFolder.MyPictures;
                        break;
                     case SpecialFolderCSIDL.CSIDL_COMMON_DESKTOP:
                        specialFolder = Environment.SpecialFolder.CommonDesktopDirectory;
                        break;
                     case SpecialFolderCSIDL.CSIDL_COMMON_DOCUMENTS:
                        specialFolder = Environment.SpecialFolder.CommonDocuments;
                        break;
                     case SpecialFolderCSIDL.CSIDL_COMMON_PICTURES:
                        specialFolder = Environment.SpecialFolder.CommonPictures;
                        break;
                    default:
                        specialFolder = Environment.SpecialFolder.Personal;
                        break;
                }

                string path = Environment.GetFolderPath(specialFolder);

                LogOutput.LogWriteAsync(LogOutput.Event.Out, $"Substitute  In GetSpecialFolderPath {path}", 8u, null, LogOutput.oc(ex,specialFolderCSIDL,path,specialFolder)).Wait();
                // Environment.GetFolderPath returns an empty string when it cannot resolve the
                // folder, and that sends control to the last resort below.
                if(!string.IsNullOrEmpty(path))

                {
                    return path;
                }
                //２回目のエラー
                path = Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments);

                LogOutput.LogWriteAsync(LogOutput.Event.Out, $"Get special Folder doesn't work {path}", 8u, null, LogOutput.oc(ex,specialFolderCSIDL,path,specialFolder)).Wait();

                // The returned path may still be an empty string if the public documents folder
                // cannot be resolved either.
                return path;
            }
        }

        /// <summary> 特殊フォルダ情報 </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct SHFILEINFO
        {
            /// <summary> ディレクトリ名取得に必要 </summary>
            public IntPtr hIcon;

            /// <summary> ディレクトリ名取得に必要 </summary>
            public int iIcon;

            /// <summary> ディレクトリ名取得に必要 </summary>
            public uint dwAttributes;

            /// <summary> ディレクトリ名取得に必要 </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_PATH)]
            public string szDisplayName;

            /// <summary> ディレクトリ名取得に必要 </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string szTypeName;

            /// <summary> ディレクトリ名取得に必要 </summary>
            public static int NAMESIZE = 80;
        }

        /// <summary>ディレクトリ名を取得するために必要</summary>
        [DllImport("shell32.dll", CharSet = CharSet.Unicode, ExactSpelling = false, PreserveSig = true, SetLastError = false)]
        private static extern IntPtr SHGetFileInfo(IntPtr pidl, uint dwFileAttributes, ref SHFILEINFO psfi, uint cbFileInfo, uint uFlags);

        /// <summary>特殊フォルダ名を取得するために必要</summary>
        [DllImport("shell32.dll", CharSet = CharSet.Unicode, ExactSpelling = false, PreserveSig = true, SetLastError = false)]
        private static extern int SHGetSpecialFolderLocation(IntPtr hwnd, int nFolder, out IntPtr pidl);

        /// <summary>特殊フォルダのパスの取得用にSHGetSpecialFolderPathを利用する。</summary>
        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        private static extern bool SHGetSpecialFolderPath(
            IntPtr hwndOwner,
            [Out] StringBuilder lpszPath,
            int nFolder,
            bool fCreate);
    }
#pragma warning restore S112, S1148, CS0168
}
