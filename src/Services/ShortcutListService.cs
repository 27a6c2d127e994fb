/*
 * Builds the folder and drive shortcut lists offered for choosing print files, and turns directory
 * paths into names for display. Folder shortcuts come from GetFolder, which asks
 * SpecialFolderService for a display name and a path for the user's pictures, documents or desktop
 * folder, and retries with the matching public folder when an exception is thrown. Drive shortcuts
 * come from one DriveInfo.GetDrives snapshot, filtered by type in a fixed order. The constructor
 * caches the path of every SpecialFolderCSIDL value once. The two display-name methods look paths
 * up in that cache, so a special folder shows its shell display name rather than its last path
 * segment.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Elravo.Common.Log;
using Elravo.UI.Core.Services;
using Elravo.UI.Wpf.Properties;

namespace Elravo.UI.Wpf.Services
{
    /// <summary>
    /// ショートカットリストサービス
    /// </summary>
    public class ShortcutListService : IShortcutListService
    {
        /// <summary>
        /// Selects the folder GetFolder resolves. Each value maps to one per-user CSIDL and, in the
        /// exception fallback, to one public CSIDL.
        /// </summary>
        private enum FolderType
        {
            /// <summary>マイピクチャ</summary>
            MyPicture,
            /// <summary>マイドキュメント</summary>
            MyDocument,
            /// <summary>デスクトップ</summary>
            Desktop,
        }

        /// <summary>
        /// Maps each SpecialFolderCSIDL to the path resolved at construction. It is only assigned
        /// in the constructor, so the display-name lookups see paths as they were when this service
        /// was created. When several keys share one path, a lookup returns whichever matching entry
        /// the dictionary yields first.
        /// </summary>
        private Dictionary<SpecialFolderService.SpecialFolderCSIDL, string> specialFolderNameDictionary;

        /// <summary>
        /// ShortcutListServiceクラスのコンストラクタ
        /// </summary>
        public ShortcutListService()
        {
            // 特殊フォルダのディレクトリのパスの辞書を作成する。
            specialFolderNameDictionary = this.GetSpecialFolderNameDictionary();
        }

        /// <summary>
        /// フォルダのショートカットリストを取得する。
        /// </summary>
        /// <param name="printSource">印刷ファイルソース</param>
        /// <returns>取得したショートカットリスト</returns>
        public List<ShortcutInfo> GetShortcutFolderList(PrintSource printSource)
        {
            var shortcutInfoList = new List<ShortcutInfo>();
            // Only Device and Drive produce entries. Any other PrintSource returns an empty list,
            // not null.
            switch (printSource)
            {
                // A folder that GetFolder cannot resolve is left out, so the result holds zero,
                // one or two entries.
                case PrintSource.Device:
                    {
                        // マイピクチャ、デスクトップの順にリストに追加する
                        AddShortcutInfoIfNeeded(FolderType.MyPicture, shortcutInfoList);
                        AddShortcutInfoIfNeeded(FolderType.Desktop, shortcutInfoList);
                        break;
                    }

                // Same skipping rule as Device, but the documents folder takes the place of
                // pictures.
                case PrintSource.Drive:
                    {
                        // マイドキュメント、デスクトップの順にリストに追加する
                        AddShortcutInfoIfNeeded(FolderType.MyDocument, shortcutInfoList);
                        AddShortcutInfoIfNeeded(FolderType.Desktop, shortcutInfoList);
                        break;
                    }
            }

            return shortcutInfoList;
        }

        /// <summary>
        /// 引数で渡されたフォルダータイプのショートカット情報をnullでなければリストに追加する
        /// </summary>
        /// <param name="folderType">追加するフォルダータイプ</param>
        /// <param name="shortcutInfoList">対象のショートカット情報リスト</param>
        private void AddShortcutInfoIfNeeded(FolderType folderType, List<ShortcutInfo> shortcutInfoList)
        {
            // GetFolder signals an unresolved folder with null, which is the case filtered here.
            ShortcutInfo shortcutInfo = this.GetFolder(folderType);

            // 情報が取得されなかった場合は追加しない
            if (shortcutInfo != null)
            {
                shortcutInfoList.Add(shortcutInfo);
            }
        }

        /// <summary>
        /// ドライブのショートカットリストを取得する。
        /// 並び順は次の通りとし、Ready状態であることを確認して返す。
        /// ローカルディスク、光学ドライブ、リムーバブルディスク、ネットワークドライブ
        /// </summary>
        /// <returns>取得したショートカットリスト</returns>
        public List<ShortcutInfo> GetShortcutDriveList()
        {
            var shortcutInfoList = new List<ShortcutInfo>();
            // One snapshot is shared by all four passes, so every group reflects the drives
            // present at the same moment.
            var allDrives = DriveInfo.GetDrives();

            // Each pass scans the whole snapshot for one type, so the result is grouped as fixed,
            // optical, removable, then network, with the system's order kept within a group. Other
            // types, such as RAM or unknown drives, are never listed.
            shortcutInfoList.AddRange(this.GetDriveList(DriveType.Fixed, allDrives));
            shortcutInfoList.AddRange(this.GetDriveList(DriveType.CDRom, allDrives));
            shortcutInfoList.AddRange(this.GetDriveList(DriveType.Removable, allDrives));
            shortcutInfoList.AddRange(this.GetDriveList(DriveType.Network, allDrives));

            return shortcutInfoList;
        }

        /// <summary>
        /// ドキュメントフォルダのショートカットを取得する。
        /// </summary>
        /// <returns>ドキュメントフォルダのショートカット</returns>
        public ShortcutInfo GetDocumentFolder()
        {
            // Returns null when neither the per-user nor the public documents folder could be
            // confirmed.
            return this.GetFolder(FolderType.MyDocument);
        }

        /// <summary>
        /// 表示ディレクトリ名を取得する。
        /// </summary>
        /// <param name="directory">ディレクトリ</param>
        /// <returns>表示するディレクトリ名</returns>
        public string GetDisplayDirectoryName(IDirectory directory)
        {
            // ディレクトリのパスが特殊フォルダのパスであれば対象の特殊フォルダ名を返して、違えばディレクトリ名を返します。
            if (this.specialFolderNameDictionary.ContainsValue(directory.Path))
            {
                // Both the ContainsValue check and this match use exact, case-sensitive string
                // equality. A path that differs only by case or by a trailing separator falls
                // through to the DirectoryInfo branch. Example: if directory.Path equals the
                // cached desktop path, the desktop's shell display name is returned.
                var t = this.specialFolderNameDictionary.FirstOrDefault(item => item.Value.Equals(directory.Path));
                return SpecialFolderService.GetSpecialFolderName(t.Key);
            }
            else
            {
                // Outside the cache, the name is the last path segment. For a drive root such as
                // C:\ DirectoryInfo.Name is the root itself.
                var dir = new DirectoryInfo(directory.Path);
                if (dir != null)
                {
                    return dir.Name;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// ディレクトリ名区切りでフルパス表示する際の表示ディレクトリ名を、ディレクトリ名の取得のみで取得する。
        /// </summary>
        /// <param name="directory">ディレクトリ</param>
        /// <returns>表示するディレクトリ名</returns>
        public string GetDisplayDirectoryNameWithoutShortcutConvert(IDirectory directory)
        {
            // Unlike GetDisplayDirectoryName, a ShortcutImpl directory is never renamed from the
            // cache. The fallback here is the IDirectory's own Name rather than a new
            // DirectoryInfo.
            if (this.specialFolderNameDictionary.ContainsValue(directory.Path) && !(directory is ShortcutImpl))
            {
                return SpecialFolderService.GetSpecialFolderName(this.specialFolderNameDictionary.FirstOrDefault(item => item.Value.Equals(directory.Path)).Key);
            }

            return directory.Name;
        }

        /// <summary>アクセス可能かをチェックします。</summary>
        /// <param name="shotrcutInfo">ショートカット情報</param>
        /// <returns>アクセス可否</returns>
        public bool IsReady(ShortcutInfo shotrcutInfo)
        {

            // A null shortcut or a null Directory counts as not accessible, and the disk is not
            // touched.
            if (shotrcutInfo?.Directory == null)
            {
                return false;
            }

            // DriveInfo takes the root of the given path, so this reports whether the containing
            // drive is ready, not whether the directory itself exists.
            DriveInfo drvInfo = new DriveInfo(shotrcutInfo.Directory.Path);

            return drvInfo.IsReady;
        }

        /// <summary>
        /// フォルダのショートカットを取得する。
        /// </summary>
        /// <param name="folderType">フォルダタイプ</param>
        /// <returns>取得したショートカット</returns>
        private ShortcutInfo GetFolder(FolderType folderType)
        {
            // The ShortcutInfo is filled in stages and is returned only after Directory has been
            // set; every other path returns null.
            var shortcutInfo = new ShortcutInfo();
            string path;

#pragma warning disable S112, CS0168 // Rodemフレームワークで定められた方法でエラーハンドリングが行えないため
            // The try covers both the shell lookups and the existence check. An exception in
            // either switches to the public-folder fallback in the catch.
            try
            {
                // This entry log is waited on before the lookup starts. The other log calls in
                // this method are not waited on.
                LogOutput.LogWriteAsync(LogOutput.Event.Detail, "In GetFolder", 1u, null, new object[] { folderType }).Wait();
                switch (folderType)
                {
                    // Each case sets DisplayName, path and the icon. The default case leaves path
                    // null so the check below rejects it.
                    case FolderType.MyPicture:
                        shortcutInfo.DisplayName = SpecialFolderService.GetSpecialFolderName(SpecialFolderService.SpecialFolderCSIDL.CSIDL_MYPICTURES);
                        path = SpecialFolderService.GetSpecialFolderPath(SpecialFolderService.SpecialFolderCSIDL.CSIDL_MYPICTURES);
                        shortcutInfo.IconUrl = "pack://application:,,,/Resources/Image/07_Print_Photo/png/directory_mypicture.png";
                        break;
                    case FolderType.MyDocument:
                        shortcutInfo.DisplayName = SpecialFolderService.GetSpecialFolderName(SpecialFolderService.SpecialFolderCSIDL.CSIDL_PERSONAL);
                        path = SpecialFolderService.GetSpecialFolderPath(SpecialFolderService.SpecialFolderCSIDL.CSIDL_PERSONAL);
                        shortcutInfo.IconUrl = "pack://application:,,,/Resources/Image/07_Print_Photo/png/directory_mydocument.png";
                        break;
                    case FolderType.Desktop:
                        shortcutInfo.DisplayName = SpecialFolderService.GetSpecialFolderName(SpecialFolderService.SpecialFolderCSIDL.CSIDL_DESKTOP);
                        path = SpecialFolderService.GetSpecialFolderPath(SpecialFolderService.SpecialFolderCSIDL.CSIDL_DESKTOP);
                        shortcutInfo.IconUrl = "pack://application:,,,/Resources/Image/07_Print_Photo/png/directory_desktop.png";
                        break;
                    default:
                        path = null;
                        break;
                }

                LogOutput.LogWriteAsync(LogOutput.Event.Detail, $" Get shortcut info by default {path}", 8u, null, LogOutput.oc(shortcutInfo)).ConfigureAwait(false);
                // All three must hold: a non-empty path, a directory that exists on disk right
                // now, and a non-empty display name. Example: if Pictures resolves to a path whose
                // folder has been deleted, Directory.Exists is false and null is returned without
                // trying the public folder, because the fallback runs only on an exception.
                if (!string.IsNullOrEmpty(path) && Directory.Exists(path) && !string.IsNullOrEmpty(shortcutInfo.DisplayName))
                {
                    shortcutInfo.Directory = new DirectoryImpl(new DirectoryInfo(path));
                }
                else
                {
                    LogOutput.LogWriteAsync(LogOutput.Event.Warning, "Fail to get shortcut info", 8u, null, LogOutput.oc(path, shortcutInfo.DisplayName));
                    return null;
                }
            }
            catch (Exception ex)
            {
                // パスの取得失敗時のみ、公式から別の方法で取得可能なパスを取得
                LogOutput.LogWriteAsync(LogOutput.Event.Error, ex.Message ?? string.Empty, 8u, null, LogOutput.oc(ex, shortcutInfo)).ConfigureAwait(false);
                // Each per-user folder maps to its public counterpart. DisplayName is replaced,
                // but IconUrl is not set here, so it keeps whatever value was assigned before the
                // exception, if any.
                switch (folderType)
                {
                    case FolderType.MyPicture:
                        path = SpecialFolderService.GetSpecialFolderPath(SpecialFolderService.SpecialFolderCSIDL.CSIDL_COMMON_PICTURES);
                        shortcutInfo.DisplayName = SpecialFolderService.GetSpecialFolderName(SpecialFolderService.SpecialFolderCSIDL.CSIDL_COMMON_PICTURES);
                        break;
                    case FolderType.MyDocument:
                        path = SpecialFolderService.GetSpecialFolderPath(SpecialFolderService.SpecialFolderCSIDL.CSIDL_COMMON_DOCUMENTS);
                        shortcutInfo.DisplayName = SpecialFolderService.GetSpecialFolderName(SpecialFolderService.SpecialFolderCSIDL.CSIDL_COMMON_DOCUMENTS);
                        break;
                    case FolderType.Desktop:
                        path = SpecialFolderService.GetSpecialFolderPath(SpecialFolderService.SpecialFolderCSIDL.CSIDL_COMMON_DESKTOP);
                        shortcutInfo.DisplayName = SpecialFolderService.GetSpecialFolderName(SpecialFolderService.SpecialFolderCSIDL.CSIDL_COMMON_DESKTOP);
                        break;
                    default:
                        path = null;
                        break;
                }

                LogOutput.LogWriteAsync(LogOutput.Event.Error, $"Get substitute path[{path}] by {ex.Message}", 8u, null, LogOutput.oc(shortcutInfo, ex)).ConfigureAwait(false);

                // A second try guards the existence check on the fallback path. Any exception
                // there yields null instead of leaving this method.
                try
                {
                    if (!string.IsNullOrEmpty(path) && Directory.Exists(path) && !string.IsNullOrEmpty(shortcutInfo.DisplayName))
                    {
                        shortcutInfo.Directory = new DirectoryImpl(new DirectoryInfo(path));
                    }
                    else
                    {
                        LogOutput.LogWriteAsync(LogOutput.Event.Warning, $"Fail to confirm directory existence [{path}]", 2u, null, LogOutput.oc(shortcutInfo)).ConfigureAwait(false);
                        return null;
                    }
                }
                catch (Exception e)
                {
                    LogOutput.LogWriteAsync(LogOutput.Event.Error, $"Fail to confirm directory existence [{path}] by {e.Message}", 8u, null, LogOutput.oc(shortcutInfo, e)).ConfigureAwait(false);
                    return null;
                }
            }
#pragma warning restore S112, CS0168 // Rodemフレームワークで定められた方法でエラーハンドリングが行えないため

            LogOutput.LogWriteAsync(LogOutput.Event.Out, "End Get Folder" + path, 8u, null, LogOutput.oc(shortcutInfo)).ConfigureAwait(false);
            // Reached only with Directory set, from either the per-user folder or the public one.
            return shortcutInfo;
        }

        /// <summary>
        /// ドライブリストを取得する。
        /// </summary>
        /// <param name="driveType">ドライブタイプ</param>
        /// <param name="driveInfoList">ドライブ情報リスト</param>
        /// <returns>ドライブリスト</returns>
        private List<ShortcutInfo> GetDriveList(DriveType driveType, DriveInfo[] driveInfoList)
        {
            // GetShortcutDriveList only passes the four handled types. For any other type, the
            // label prefix and the icon stay empty.
            var displayNameFirstPart = string.Empty;
            var iconUri = string.Empty;
            switch (driveType)
            {
                case DriveType.Fixed:   // ローカルディスク
                    displayNameFirstPart = Resources.PRT_SHORTCUT_LOCALDISK;
                    iconUri = "pack://application:,,,/Resources/Image/07_Print_Photo/png/directory_disk.png";
                    break;
                case DriveType.CDRom:   // 光学ドライブ
                    displayNameFirstPart = Resources.PRT_SHORTCUT_OPTICALDISK;
                    iconUri = "pack://application:,,,/Resources/Image/07_Print_Photo/png/directory_disk_rom.png";
                    break;
                case DriveType.Removable:     // リムーバブルディスク
                    displayNameFirstPart = Resources.PRT_SHORTCUT_REMOVABLEDISK;
                    iconUri = "pack://application:,,,/Resources/Image/07_Print_Photo/png/directory_removable.png";
                    break;
                case DriveType.Network:     // ネットワークドライブ
                    displayNameFirstPart = Resources.PRT_SHORTCUT_NETWORKDRIVE;
                    iconUri = "pack://application:,,,/Resources/Image/07_Print_Photo/png/directory_disk_network.png";
                    break;
                default:    // Unknown,NoRootDirectory,Ram等
                    break;
            }

            var shortcutInfoList = new List<ShortcutInfo>();
            foreach (var drive in driveInfoList)
            {
                if (this.ShouldAddDrive(driveType, drive))
                {
                    var shortcutInfo = new ShortcutInfo();
                    // Example: a fixed drive named C:\ becomes the local-disk label followed by "
                    // (C:)", because TrimEnd drops the trailing backslash.
                    shortcutInfo.DisplayName = displayNameFirstPart + " (" + drive.Name.TrimEnd('\\') + ")";
                    var path = drive.RootDirectory.FullName;
                    // The directory wraps the drive's root, so the shortcut opens at the top of
                    // the volume.
                    shortcutInfo.Directory = new DirectoryImpl(new DirectoryInfo(path));
                    shortcutInfo.IconUrl = iconUri;
                    shortcutInfoList.Add(shortcutInfo);
                }
            }

            return shortcutInfoList;
        }

        /// <summary>
        /// 追加するドライブかどうかを判定する
        /// </summary>
        /// <param name="targetDriveType">ターゲットのドライブタイプ</param>
        /// <param name="addDrive">検査対象のドライブ</param>
        /// <returns>追加対象の場合はtrue、対象外の場合はfalse</returns>
        private bool ShouldAddDrive(DriveType targetDriveType, DriveInfo addDrive)
        {
            var isAdd = false;

            if (addDrive.DriveType == targetDriveType)
            {
                // Network drives are added without checking IsReady, so a mapped drive stays
                // listed even when it is unreachable. Every other type must report IsReady, which
                // leaves out, for example, an optical drive with no disc.
                if (addDrive.DriveType == DriveType.Network)
                {
                    // ネットワークドライブの場合
                    isAdd = true;
                }
                else
                {
                    // ネットワークドライブ以外の場合はIsReadyを確認
                    isAdd = addDrive.IsReady;
                }
            }

            return isAdd;
        }

        /// <summary>
        /// 特殊フォルダのディレクトリのパスの辞書を作成する。
        /// </summary>
        /// <returns>特殊フォルダのディレクトリのパスの辞書</returns>
        private Dictionary<SpecialFolderService.SpecialFolderCSIDL, string> GetSpecialFolderNameDictionary()
        {
            var specialFolderPathDictionary = new Dictionary<SpecialFolderService.SpecialFolderCSIDL, string>();

            // 特殊フォルダのCSIDLをループして辞書生成
            foreach (SpecialFolderService.SpecialFolderCSIDL item in Enum.GetValues(typeof(SpecialFolderService.SpecialFolderCSIDL)))
            {
                // Every enum value is added, including the three public folders, so their paths
                // are recognized by the display-name lookups too. Because GetSpecialFolderPath
                // substitutes fallback paths on failure, a key can hold a substitute path, and
                // several keys can end up sharing one path.
                specialFolderPathDictionary.Add(item, SpecialFolderService.GetSpecialFolderPath(item));
            }

            return specialFolderPathDictionary;
        }
    }
}
