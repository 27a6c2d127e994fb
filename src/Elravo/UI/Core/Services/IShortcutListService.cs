using System.Collections.Generic;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// フォルダのショートカット(表示名と場所)
    /// </summary>
    public class ShortcutInfo
    {
        /// <summary> 表示名 </summary>
        public string DisplayName { get; set; }

        /// <summary> アイコンの場所 </summary>
        public string IconUrl { get; set; }

        public IDirectory Directory { get; set; }
    }

    /// <summary>
    /// ショートカットの一覧
    /// </summary>
    public interface IShortcutListService
    {
        /// <summary> 印刷するものに合わせたフォルダのショートカット </summary>
        List<ShortcutInfo> GetShortcutFolderList(PrintSource printSource);

        /// <summary> ドライブのショートカット </summary>
        List<ShortcutInfo> GetShortcutDriveList();

        /// <summary> ドキュメントフォルダのショートカット </summary>
        ShortcutInfo GetDocumentFolder();

        /// <summary> 表示するフォルダ名 </summary>
        string GetDisplayDirectoryName(IDirectory directory);

        string GetDisplayDirectoryNameWithoutShortcutConvert(IDirectory directory);

        bool IsReady(ShortcutInfo shotrcutInfo);
    }
}
