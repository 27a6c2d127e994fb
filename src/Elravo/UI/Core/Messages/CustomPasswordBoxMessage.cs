/*
 * Message that carries only its sender, the password box whose content changed.
 */
using MvvmCross.Plugins.Messenger;

namespace Elravo.UI.Core.Messages
{
    /// <summary>
    /// パスワード入力欄の内容が変わったことを知らせるメッセージ (Sender は入力欄)
    /// </summary>
    public class CustomPasswordBoxMessage : MvxMessage
    {
        public CustomPasswordBoxMessage(object sender) : base(sender)
        {
        }
    }
}
