using MvvmCross.Core.ViewModels;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// ファイル保存設定(ファイル名ルール)
    /// </summary>
    public class FileSaveSettingViewModel : MvxViewModel
    {
        /// <summary> 基本モードのスキャンで使う既定のファイル名 </summary>
        public static readonly string DefaultFileNameForBasicScanMode = "Scan";

        /// <summary> ファイル名のもとになる文字列 </summary>
        public string BaseFileName { get; set; }

        /// <summary> ファイル名ルールの編集 </summary>
        public NameRuleEditor NameRule { get; } = new NameRuleEditor();

        /// <summary> ファイル名 (画面で編集していればその名前) </summary>
        public string FileName => NameRule.Rule ?? BaseFileName;
    }
}
