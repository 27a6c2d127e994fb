/*
 * Implements a password entry control that can show its content masked or as plain text. It also
 * exposes options for copy permission, the mask character, the default text and the visibility of
 * a show-text button. When IsAllowCopy is false, a preview key handler swallows the copy and cut
 * shortcuts. The control also supplies its own UI Automation peer.
 */
using Elravo.UI.Wpf.Views.Custom;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using TextBox = System.Windows.Controls.TextBox;

namespace Elravo.UI.Wpf.Views.UserControls
{
    public partial class DisplayablePasswordbox : UserControl
    {
        public DisplayablePasswordbox()
        {
            InitializeComponent();
        }

        #region Dependency Propertys

        /// <summary>
        /// Defaults to true, so the content starts in the masked state.
        /// </summary>
        public bool IsEncrypting
        {
            get { return (bool)GetValue(IsEncryptingProperty); }
            set { SetValue(IsEncryptingProperty, value); }
        }
        public static readonly DependencyProperty IsEncryptingProperty =
            DependencyProperty.Register(nameof(IsEncrypting), typeof(bool), typeof(DisplayablePasswordbox), new PropertyMetadata(true));

        /// <summary>
        /// Read by TextBox_PreviewKeyDown. It defaults to false, so the copy and cut shortcuts are
        /// blocked unless this is enabled.
        /// </summary>
        public bool IsAllowCopy
        {
            get { return (bool)GetValue(IsAllowCopyProperty); }
            set { SetValue(IsAllowCopyProperty, value); }
        }
        public static readonly DependencyProperty IsAllowCopyProperty =
            DependencyProperty.Register(nameof(IsAllowCopy), typeof(bool), typeof(DisplayablePasswordbox), new PropertyMetadata(false));

        public char EncryptChar
        {
            get { return (char)GetValue(EncryptCharProperty); }
            set { SetValue(EncryptCharProperty, value); }
        }
        /// <summary>
        /// The mask character defaults to '●'.
        /// </summary>
        public static readonly DependencyProperty EncryptCharProperty =
            DependencyProperty.Register(nameof(EncryptChar), typeof(char), typeof(DisplayablePasswordbox), new PropertyMetadata('●'));

        public string PlainText
        {
            get { return (string)GetValue(PlainTextProperty); }
            set { SetValue(PlainTextProperty, value); }
        }
        public static readonly DependencyProperty PlainTextProperty =
            DependencyProperty.Register(nameof(PlainText), typeof(string), typeof(DisplayablePasswordbox), new PropertyMetadata(string.Empty));

        public Visibility ShowPlainTextButtonVisable
        {
            get { return (Visibility)GetValue(ShowPlainTextButtonVisableProperty); }
            set { SetValue(ShowPlainTextButtonVisableProperty, value); }
        }
        /// <summary>
        /// Defaults to Visibility.Hidden, which keeps the button's layout space reserved while the
        /// button stays invisible.
        /// </summary>
        public static readonly DependencyProperty ShowPlainTextButtonVisableProperty =
            DependencyProperty.Register(nameof(ShowPlainTextButtonVisable), typeof(Visibility), typeof(DisplayablePasswordbox), new PropertyMetadata(Visibility.Hidden));

        public bool IsNeedSendMessage
        {
            get { return (bool)GetValue(IsNeedSendMessageProperty); }
            set { SetValue(IsNeedSendMessageProperty, value); }
        }
        public static readonly DependencyProperty IsNeedSendMessageProperty =
            DependencyProperty.Register(nameof(IsNeedSendMessage), typeof(bool), typeof(DisplayablePasswordbox), new PropertyMetadata(false));

        public string DefaultText
        {
            get { return (string)GetValue(DefaultTextProperty); }
            set { SetValue(DefaultTextProperty, value); }
        }
        public static readonly DependencyProperty DefaultTextProperty =
            DependencyProperty.Register(nameof(DefaultText), typeof(string), typeof(DisplayablePasswordbox), new PropertyMetadata(""));

        #endregion Dependency Propertys

        #region UI Events

        /// <summary>
        /// Runs in the tunneling preview phase, so setting Handled stops the inner text box from
        /// ever acting on the key. The Control bit is tested as a mask, so Ctrl+Shift+C is blocked
        /// as well. Plain C and X with no Control key still type normally.
        /// </summary>
        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (!IsAllowCopy)
            {
                if (e.Key == Key.C || e.Key == Key.X)
                {
                    if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
                    {
                        e.Handled = true;
                    }
                }
            }
        }

        #endregion UI Events

        /// <summary>
        /// Replaces the default automation peer, so accessibility tools and UI tests see the
        /// control through DisplayablePasswordboxAutomationPeer.
        /// </summary>
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new DisplayablePasswordboxAutomationPeer(this);
        }
    }
}
