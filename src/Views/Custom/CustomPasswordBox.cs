/*
 * Masks password input in a text box while keeping the real characters in PlainText. Each edit
 * reported by TextChanged is replayed onto PlainText. Text is then rewritten with one EncryptChar
 * per character, or with the plain value while IsShowPlainText is set or IsEncrypting is false.
 * Property callbacks and the edit handler both write Text, and the isUpdatingText flag keeps those
 * writes from being read back as user edits. The paired automation peer reports the box as a
 * password field and withholds the Value pattern while the text is masked.
 */
using MvvmCross.Platform;
using MvvmCross.Plugins.Messenger;
using Elravo.UI.Core.Messages;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace Elravo.UI.Wpf.Views.Custom
{
    /// <summary>
    /// カスタムのPasswordBoxを管理するクラス
    /// </summary>
    public class CustomPasswordBox : TextBox
    {
        /// <summary>
        /// Set around every programmatic write to Text so OnTextChanged ignores the TextChanged
        /// event that write raises.
        /// </summary>
        private bool isUpdatingText = false;
        /// <summary>
        /// Cleared by the first user edit; until then PlainText is treated as a whole value to be
        /// replaced rather than edited, for example a value set by binding.
        /// </summary>
        private bool isFirstEdit = true;
        public static readonly DependencyProperty IsEncryptingProperty =
            DependencyProperty.Register(nameof(IsEncrypting), typeof(bool), typeof(CustomPasswordBox), new PropertyMetadata(true));

        public static readonly DependencyProperty EncryptCharProperty =
            DependencyProperty.Register(nameof(EncryptChar), typeof(char), typeof(CustomPasswordBox), new PropertyMetadata('*'));

        public static readonly DependencyProperty PlainTextProperty =
            DependencyProperty.Register(nameof(PlainText), typeof(string), typeof(CustomPasswordBox), new PropertyMetadata(string.Empty, OnPlainTextChanged));

        public static readonly DependencyProperty IsShowPlainTextProperty =
            DependencyProperty.Register(nameof(IsShowPlainText), typeof(bool), typeof(CustomPasswordBox), new PropertyMetadata(false, OnIsShowPlainChanged));

        public static readonly DependencyProperty IsNeedSendMessageProperty =
            DependencyProperty.Register(nameof(IsNeedSendMessage), typeof(bool), typeof(CustomPasswordBox), new PropertyMetadata(false));

        /// <summary>
        /// Rebuilds the mask only while the box is unfocused; while the user is typing,
        /// OnTextChanged owns Text. The mask written here ignores IsShowPlainText and IsEncrypting.
        /// </summary>
        private static void OnPlainTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (CustomPasswordBox)d;
            if (!control.IsFocused)
            {
                control.isUpdatingText = true;
                control.Text = new string(control.EncryptChar, control.PlainText?.Length ?? 0);
                control.isUpdatingText = false;
            }
        }

        private static void OnIsShowPlainChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (CustomPasswordBox)d;
            // An empty or null PlainText leaves Text as it is.
            if (string.IsNullOrEmpty(control.PlainText))
            {
                return;
            }
            control.isUpdatingText = true;
            if (control.IsShowPlainText)
            {
                control.Text = control.PlainText;
            }
            else
            {
                control.Text = new string(control.EncryptChar, control.PlainText.Length);
            }
            control.isUpdatingText = false;
        }

        public bool IsShowPlainText
        {
            get => (bool)GetValue(IsShowPlainTextProperty);
            set => SetValue(IsShowPlainTextProperty, value);
        }

        public bool IsNeedSendMessage
        {
            get => (bool)GetValue(IsNeedSendMessageProperty);
            set => SetValue(IsNeedSendMessageProperty, value);
        }

        public bool IsEncrypting
        {
            get => (bool)GetValue(IsEncryptingProperty);
            set => SetValue(IsEncryptingProperty, value);
        }

        public char EncryptChar
        {
            get => (char)GetValue(EncryptCharProperty);
            set => SetValue(EncryptCharProperty, value);
        }

        public string PlainText
        {
            get => (string)GetValue(PlainTextProperty);
            set => SetValue(PlainTextProperty, value);
        }

        public CustomPasswordBox()
        {
            TextChanged += OnTextChanged;
        }

        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            if (isUpdatingText)
            {
                return;
            }

            try
            {
                isUpdatingText = true;
                // Only the first change in the event is mapped onto PlainText.
                TextChange change = e.Changes.FirstOrDefault();
                if (change != null)
                {
                    string displayText = Text;
                    if (change.RemovedLength > 0)
                    {
                        // The first removal discards the whole stored value, not just the removed
                        // range, and when IsNeedSendMessage is set it publishes a
                        // CustomPasswordBoxMessage built from this box through the MvvmCross
                        // messenger.
                        if (isFirstEdit)
                        {
                            PlainText = string.Empty;
                            isFirstEdit = false;
                            if (IsNeedSendMessage)
                            {
                                CustomPasswordBoxMessage message = new CustomPasswordBoxMessage(this);
                                Mvx.Resolve<IMvxMessenger>().Publish(message);
                            }
                        }
                        else
                        {
                            // A range reaching past the end of PlainText clears it; otherwise the
                            // same range is cut. Example: PlainText "abcd", offset 1, removed
                            // length 2 gives "ad".
                            PlainText = PlainText.Length < change.Offset + change.RemovedLength
                                ? PlainText = string.Empty
                                : PlainText.Remove(change.Offset, change.RemovedLength);
                        }
                    }

                    if (change.AddedLength > 0)
                    {
                        string addedText = string.Empty;
                        // The added characters are read from the current Text, which still holds
                        // them unmasked until UpdateDisplay rewrites it.
                        if (displayText.Length >= change.Offset + change.AddedLength)
                        {
                            addedText = displayText.Substring(change.Offset, change.AddedLength);
                        }

                        // When the first edit is an addition, the typed characters become the
                        // whole new value.
                        if (isFirstEdit)
                        {
                            PlainText = string.Empty;
                            PlainText += addedText;
                            isFirstEdit = false;
                            if (IsNeedSendMessage)
                            {
                                CustomPasswordBoxMessage message = new CustomPasswordBoxMessage(this);
                                Mvx.Resolve<IMvxMessenger>().Publish(message);
                            }

                        }
                        else
                        {
                            // An offset past the end appends. Example: PlainText "abc" shown as
                            // "***"; typing d at offset 3 inserts it to give "abcd", which
                            // UpdateDisplay then shows as "****".
                            PlainText = PlainText.Length < change.Offset
                                ? PlainText += addedText
                                : PlainText = PlainText.Insert(change.Offset, addedText);
                        }
                    }
                }

                // Rewriting Text moves the caret, so the index captured before the rewrite is
                // restored after it.
                UpdateDisplay(this.CaretIndex);
                isUpdatingText = false;
            }
            catch
            {
                // On any failure the display is rebuilt from the stored value, and the guard flag is
                // reset so later edits are still handled.
                isUpdatingText = true;
                Text = GetDisplayText();
                isUpdatingText = false;
            }
        }

        private string GetDisplayText()
        {
            // Masked only when IsEncrypting is true and IsShowPlainText is false; any other
            // combination shows the stored characters.
            return IsEncrypting == true && IsShowPlainText == false
                ? Encrypt(PlainText)
                : PlainText;
        }

        private void UpdateDisplay(int caretIndex)
        {
            Text = GetDisplayText();
            CaretIndex = caretIndex;
        }

        private string Encrypt(string text)
        {
            // A null text gives an empty mask.
            return new string(EncryptChar, text?.Length ?? 0);
        }

        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new CustomPasswordboxAutomationPeer(this);
        }

    }

    /// <summary>
    /// CustomPasswordBox用UIAutomationのPeers
    /// </summary>
    public class CustomPasswordboxAutomationPeer : TextBoxAutomationPeer
    {
        private readonly CustomPasswordBox _owner;

        /// <summary>
        /// 環境設定に依存するUIAutomationのPeers
        /// </summary>
        /// <param name="owner"></param>
        public CustomPasswordboxAutomationPeer(CustomPasswordBox owner)
            : base(owner)
        {
            _owner = owner;
        }

        /// <summary>
        /// パスワード占有かどうかを確認
        /// </summary>
        /// <returns></returns>
        protected override bool IsPasswordCore()
        {
            // True only while the text is shown masked.
            return _owner.IsShowPlainText == false &&
                _owner.IsEncrypting == true;
        }

        public override object GetPattern(PatternInterface patternInterface)
        {
            // While masked, no Value pattern is offered, so automation clients get no pattern to
            // read the text from; every other pattern comes from the text box peer.
            return patternInterface == PatternInterface.Value && IsPasswordCore()
                ? null
                : base.GetPattern(patternInterface);
        }

        /// <summary>
        /// UI自動化コントロールタイプを取得
        /// </summary>
        protected override AutomationControlType GetAutomationControlTypeCore()
        {
            // Reported as an Edit control whether masked or not.
            return AutomationControlType.Edit;
        }

    }

}
