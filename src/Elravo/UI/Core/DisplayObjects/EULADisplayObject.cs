/*
 * Carries the licence text and the privacy policy title and body shown on the agreement screen.
 */
namespace Elravo.UI.Core.DisplayObjects
{
    /// <summary>
    /// 使用許諾画面の表示内容
    /// </summary>
    public class EULADisplayObject
    {
        public string EULABody { get; set; }

        public string PrivacyPolicyTitle { get; set; }

        public string PrivacyPolicyBody { get; set; }
    }
}
