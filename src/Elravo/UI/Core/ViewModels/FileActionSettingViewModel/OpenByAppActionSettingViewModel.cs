namespace Elravo.UI.Core.ViewModels.FileActionSettingViewModel
{
    /// <summary>
    /// ファイルアクション設定: アプリケーションで開く
    /// </summary>
    public class OpenByAppActionSettingViewModel : FileActionSettingViewModelBase
    {
    }
}
