using Elravo.UI.Core.Services;

namespace Elravo.UI.Wpf.Services
{
    /// <summary>
    /// 画像の表示
    /// </summary>
    public class DisplayImageService : IDisplayImageService
    {
    }
}
