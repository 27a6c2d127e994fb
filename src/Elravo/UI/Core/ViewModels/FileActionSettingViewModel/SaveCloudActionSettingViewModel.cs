namespace Elravo.UI.Core.ViewModels.FileActionSettingViewModel
{
    /// <summary>
    /// ファイルアクション設定: クラウドに保存
    /// </summary>
    public class SaveCloudActionSettingViewModel : FileActionSettingViewModelBase
    {
    }
}
