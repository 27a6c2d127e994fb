using Elravo.UI.Core.ViewModels;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// デバイスの Web ページの案内ダイアログ
    /// </summary>
    public interface IEWSGuidanceDialogService
    {
        void Show(DeviceContext context);
        void Dismiss();
    }
}
