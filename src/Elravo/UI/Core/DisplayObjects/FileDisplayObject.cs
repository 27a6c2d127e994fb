/*
 * Wraps one selectable file; Name reads File.Name on each access, and File is not checked for
 * null.
 */
using Elravo.UI.Core.Services;

namespace Elravo.UI.Core.DisplayObjects
{
    /// <summary>
    /// 印刷するファイルを選ぶ一覧のファイルひとつ
    /// </summary>
    public class FileDisplayObject
    {
        public FileDisplayObject(IFile file)
        {
            File = file;
        }

        public IFile File { get; }

        public string Name => File.Name;

        /// <summary> 印刷するものに選んでいる </summary>
        public bool IsSelected { get; set; }
    }
}
