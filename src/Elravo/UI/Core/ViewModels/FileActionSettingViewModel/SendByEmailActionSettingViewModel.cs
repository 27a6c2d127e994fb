namespace Elravo.UI.Core.ViewModels.FileActionSettingViewModel
{
    /// <summary>
    /// ファイルアクション設定: メールで送信
    /// </summary>
    public class SendByEmailActionSettingViewModel : FileActionSettingViewModelBase
    {
    }
}
