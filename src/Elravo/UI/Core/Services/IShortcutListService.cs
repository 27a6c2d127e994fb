namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// フォルダのショートカット(表示名と場所)
    /// </summary>
    public class ShortcutInfo
    {
        public IDirectory Directory { get; set; }
    }

    /// <summary>
    /// ショートカットの一覧
    /// </summary>
    public interface IShortcutListService
    {
        /// <summary> ドキュメントフォルダのショートカット </summary>
        ShortcutInfo GetDocumentFolder();
    }
}
