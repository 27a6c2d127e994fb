namespace Elravo.UI.Core.ViewModels.FileActionSettingViewModel
{
    /// <summary>
    /// ファイルアクション設定: FTPサーバーに保存
    /// </summary>
    public class SaveFTPActionSettingViewModel : FileActionSettingViewModelBase
    {
    }
}
