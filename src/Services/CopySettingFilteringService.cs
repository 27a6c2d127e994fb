using Elravo.UI.Core.Services;

namespace Elravo.UI.Wpf.Services
{
    /// <summary>
    /// 表示するコピーの設定
    /// </summary>
    public class CopySettingFilteringService : ICopySettingFilteringService
    {
    }
}
