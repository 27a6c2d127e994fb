using MvvmCross.Core.ViewModels;

namespace Elravo.UI.Core.ViewModels.FileActionSettingViewModel
{
    /// <summary>
    /// ファイルアクション設定の画面の共通部分
    /// </summary>
    public abstract class FileActionSettingViewModelBase : MvxViewModel
    {
        /// <summary> ファイル保存設定 </summary>
        public FileSaveSettingViewModel FileSaveSettingViewModel { get; } = new FileSaveSettingViewModel();
    }
}
