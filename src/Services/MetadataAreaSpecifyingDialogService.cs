using Elravo.UI.Core.Services;

namespace Elravo.UI.Wpf.Services
{
    /// <summary>
    /// メタデータを読む範囲を選ぶダイアログ
    /// </summary>
    public class MetadataAreaSpecifyingDialogService : IMetadataAreaSpecifyingDialogService
    {
    }
}
