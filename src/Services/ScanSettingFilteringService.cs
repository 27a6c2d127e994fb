using Elravo.UI.Core.Services;

namespace Elravo.UI.Wpf.Services
{
    /// <summary>
    /// 表示するスキャンの設定
    /// </summary>
    public class ScanSettingFilteringService : IScanSettingFilteringService
    {
    }
}
