namespace Elravo.UI.Core.ViewModels.FileActionSettingViewModel
{
    /// <summary>
    /// ファイルアクション設定: SharePoint Onlineに保存
    /// </summary>
    public class SaveSharePointOnlineActionViewModel : FileActionSettingViewModelBase
    {
    }
}
