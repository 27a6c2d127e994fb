namespace Elravo.UI.Core.ViewModels.FileActionSettingViewModel
{
    /// <summary>
    /// ファイルアクション設定: 保存
    /// </summary>
    public class SaveActionSettingViewModel : FileActionSettingViewModelBase
    {
    }
}
