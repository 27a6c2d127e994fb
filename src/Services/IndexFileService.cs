using Elravo.UI.Core.Services;

namespace Elravo.UI.Wpf.Services
{
    /// <summary>
    /// インデックスファイル
    /// </summary>
    public class IndexFileService : IIndexFileService
    {
    }
}
