/*
 * Adds two display-shaped properties on top of the flat scan setting, and both read and write the
 * base class's own fields. The screen can then bind to one size object and one text-correction
 * object, while GetScanParam still reads IsAutoDetection, DocumentSize and the text fields
 * directly.
 */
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
        }

        /// <summary> 原稿サイズ (設定の自動検知と原稿サイズを表示の形で読み書きする) </summary>
        public UIDocumentSize UIDocumentSize
        {
            // While auto detection is on, the stored DocumentSize is not shown; an auto-detect
            // size is built instead.
            get => IsAutoDetection ? UIDocumentSize.CreateAutoDetectionSize() : UIDocumentSize.CreateStandardSize(DocumentSize);
            set
            {
                IsAutoDetection = value.IsAutoDetection;
                // Assigning an auto-detect value leaves DocumentSize as it was, so turning auto
                // detection off again brings back the last standard size.
                if (!value.IsAutoDetection)
                {
                    DocumentSize = value.DocumentSize;
                }
            }
        }

        /// <summary> 文字の補正 (設定の太字化とドット文字の補正を表示の形で読み書きする) </summary>
        public UITextEnhancement UITextEnhancement
        {
            get => UITextEnhancement.CreateUITextEnhancement(this);
            set
            {
                ShouldThickText = value.IsThickText;
                ThickTextLevel = value.ThickTextLevel;
                ShouldDotTextCombine = value.IsDotTextCombine;
            }
        }
    }
}
