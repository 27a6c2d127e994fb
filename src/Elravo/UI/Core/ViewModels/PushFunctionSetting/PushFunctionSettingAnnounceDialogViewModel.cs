using MvvmCross.Core.ViewModels;

namespace Elravo.UI.Core.ViewModels.PushFunctionSetting
{
    /// <summary>
    /// プッシュ機能設定のアナウンスダイアログ
    /// </summary>
    public class PushFunctionSettingAnnounceDialogViewModel : MvxViewModel
    {
        /// <summary>
        /// ウィンドウを閉じてよいか(止める処理はまだないので、いつでも閉じられる)
        /// </summary>
        public bool CanClose()
        {
            return true;
        }
    }
}
