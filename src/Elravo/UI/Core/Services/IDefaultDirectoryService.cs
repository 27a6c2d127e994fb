/*
 * Declares default save folders as path strings. There is one path per file action type, with
 * isPushScan defaulting to false, plus the workflow export path and the index path.
 */
using Elravo.Common.Descriptor.Application;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// 既定の保存先フォルダ
    /// </summary>
    public interface IDefaultDirectoryService
    {
        /// <summary> アクションごとの既定の保存先 </summary>
        string GetPath(FileActionSetting.Types.FileActionType fileActionType, bool isPushScan = false);

        string GetWorkflowExportPath();

        string GetIndexDefaultPath();
    }
}
