namespace Elravo.UI.Core.ValueObjects
{
    /// <summary>
    /// 画面に出すスキャン設定値(設定に、表示用の原稿サイズと文字補正を加えたもの)
    /// </summary>
    public class UIScanDisplaySetting : UIScanSetting
    {
        public UIScanDisplaySetting()
        {
        }

        /// <summary> 別の設定値をすべて写した設定値 </summary>
        public UIScanDisplaySetting(UIScanDisplaySetting setting) : base(setting)
        {
            UIDocumentSize = setting.UIDocumentSize;
            UITextEnhancement = setting.UITextEnhancement;
        }

        public UIDocumentSize UIDocumentSize { get; set; }

        public UITextEnhancement UITextEnhancement { get; set; }
    }
}
