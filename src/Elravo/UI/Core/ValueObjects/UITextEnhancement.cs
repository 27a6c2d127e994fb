/*
 * An immutable copy of a setting's three text-correction fields, made only through
 * CreateUITextEnhancement. UIScanDisplaySetting reads it for display and writes its values back
 * one field at a time.
 */
namespace Elravo.UI.Core.ValueObjects
{
    /// <summary>
    /// 画面に出す文字の補正(太字化とドット文字の補正)
    /// </summary>
    public class UITextEnhancement
    {
        public bool IsThickText { get; private set; }

        public int ThickTextLevel { get; private set; }

        public bool IsDotTextCombine { get; private set; }

        public static UITextEnhancement CreateUITextEnhancement(UIScanSetting setting)
        {
            return new UITextEnhancement
            {
                IsThickText = setting.ShouldThickText,
                ThickTextLevel = setting.ThickTextLevel,
                IsDotTextCombine = setting.ShouldDotTextCombine,
            };
        }
    }
}
