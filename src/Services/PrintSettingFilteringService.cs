using Elravo.UI.Core.Services;

namespace Elravo.UI.Wpf.Services
{
    /// <summary>
    /// 表示する印刷の設定
    /// </summary>
    public class PrintSettingFilteringService : IPrintSettingFilteringService
    {
    }
}
