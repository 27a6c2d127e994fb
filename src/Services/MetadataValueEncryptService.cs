using Elravo.UI.Core.Services;

namespace Elravo.UI.Wpf.Services
{
    /// <summary>
    /// メタデータの値の暗号化
    /// </summary>
    public class MetadataValueEncryptService : IMetadataValueEncryptService
    {
    }
}
