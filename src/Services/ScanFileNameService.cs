using Elravo.UI.Core.Services;

namespace Elravo.UI.Wpf.Services
{
    /// <summary>
    /// スキャンしたファイルの名前
    /// </summary>
    public class ScanFileNameService : IScanFileNameService
    {
    }
}
