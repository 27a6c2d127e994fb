namespace Elravo.UI.Core.ViewModels.FileActionSettingViewModel
{
    /// <summary>
    /// ファイルアクション設定: メールに添付
    /// </summary>
    public class EmailActionSettingViewModel : FileActionSettingViewModelBase
    {
    }
}
