using Elravo.UI.Core.Services;

namespace Elravo.UI.Wpf.Services
{
    /// <summary>
    /// メタデータの処理
    /// </summary>
    public class ProcessMetadataService : IProcessMetadataService
    {
    }
}
