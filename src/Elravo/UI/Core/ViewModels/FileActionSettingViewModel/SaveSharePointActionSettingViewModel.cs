namespace Elravo.UI.Core.ViewModels.FileActionSettingViewModel
{
    /// <summary>
    /// ファイルアクション設定: SharePointに保存
    /// </summary>
    public class SaveSharePointActionSettingViewModel : FileActionSettingViewModelBase
    {
    }
}
