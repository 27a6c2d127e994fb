/*
 * Shows grey hint text over an empty TextBox, PasswordBox or RichTextBox. Setting Watermark builds
 * a TextBlock and places it in the control's adorner layer through a WatermarkAdorner, replacing
 * any earlier one. It then subscribes the control's change event, so the hint shows while the
 * control is empty and collapses once it has content. If the control has no template yet, the
 * whole step is deferred to its first Loaded.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace Elravo.UI.Wpf.Views.AttachedBehavior
{
    /// <summary>
    /// WatermarkBehavior
    /// </summary>
    public static class WatermarkBehavior
    {
        #region Public Static Properties

        /// <summary>
        /// Defaults to an empty string; the callback runs only when the value actually changes.
        /// </summary>
        public static readonly DependencyProperty WatermarkProperty =
            DependencyProperty.RegisterAttached(
                "Watermark",
                typeof(string),
                typeof(WatermarkBehavior),
                new PropertyMetadata(string.Empty, OnWatermarkChanged));

        #endregion Public Static Properties

        #region Public Static Methods

        public static string GetWatermark(DependencyObject obj)
        {
            return (string)obj.GetValue(WatermarkProperty);
        }

        public static void SetWatermark(DependencyObject obj, string value)
        {
            obj.SetValue(WatermarkProperty, value);
        }

        private static void OnWatermarkChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Targets that are not a Control ignore the property.
            if (d is Control control)
            {
                ApplyWatermarkToControl(control, e);
            }
        }

        private static void ApplyWatermarkToControl(Control control, DependencyPropertyChangedEventArgs e)
        {
            // Template がまだ準備出来ていなければ Loaded 時に再試行
            if (control.Template == null)
            {
                // This handler removes itself on its first run, so a later Loaded adds nothing more.
                RoutedEventHandler handler = null;
                handler = (s, _) =>
                {
                    control.Loaded -= handler;
                    // The original change args are reused, so after loading, the value that caused
                    // the deferral is the one applied.
                    OnWatermarkChanged(control, e);
                };
                control.Loaded += handler;
                return;
            }

            // WaterMark の難しい仕掛けはおいておいて、単に日本語の文字を表示させるだけなら以下で実装は全部
            // ただし、これだけだとコントロールの上に乗っかった形になるのが、 WatermarkAdorner の部分
            var watermarkText = e.NewValue as string;
            // A fresh TextBlock is built for each change; it starts visible, and the checks below
            // collapse it for a control that already has content.
            var watermark = new TextBlock
            {
                Text = watermarkText,
                Foreground = new SolidColorBrush(Color.FromRgb(140, 140, 140)),
                Margin = new Thickness(4, 0, 0, 0),
                Visibility = Visibility.Visible,
                VerticalAlignment = VerticalAlignment.Center
            };
            // With no adorner layer above the control, nothing is drawn, although the change
            // handlers below are still attached.
            var layer = AdornerLayer.GetAdornerLayer(control);
            var existingAdorners = layer?.GetAdorners(control);
            if (existingAdorners != null)
            {
                // Only WatermarkAdorner instances are removed and other adorners are kept, so a
                // new value replaces the hint instead of stacking a second one.
                foreach (var adorner in existingAdorners)
                {
                    if (adorner is WatermarkAdorner)
                        layer.Remove(adorner);
                }
            }
            layer?.Add(new WatermarkAdorner(control, watermark));

            // WaterMark を出すか出さないか判定
            // TextBox の場合は Text を見ないといけない
            if (control is TextBox textBox)
            {
                watermark.Visibility = string.IsNullOrEmpty(textBox.Text) ? Visibility.Visible : Visibility.Collapsed;
                // The handler captures this TextBlock, so each TextChanged checks again whether
                // the current text is empty.
                textBox.TextChanged += (s, _) => UpdateWatermarkVisibilityInTextBox(textBox, watermark);
            }
            // PasswordBox の場合は Password プロパティを見る。PasswordBox.Text に値入れても PasswordBox には反映されない
            else if (control is PasswordBox passwordBox)
            {
                watermark.Visibility = string.IsNullOrEmpty(passwordBox.Password) ? Visibility.Visible : Visibility.Collapsed;
                passwordBox.PasswordChanged += (s, _) => UpdateWatermarkVisibilityInPasswordBox(passwordBox, watermark);
            }
            else if (control is RichTextBox richTextBox)
            {
                // For a RichTextBox the update also sets padding and top alignment, and it runs
                // once now so the starting state matches the document.
                UpdateWatermarkVisibilityInRichTextBox(richTextBox, watermark);
                richTextBox.TextChanged += (s, _) => UpdateWatermarkVisibilityInRichTextBox(richTextBox, watermark);
            }
        }

        private static void UpdateWatermarkVisibilityInPasswordBox(PasswordBox passwordBox, TextBlock watermark)
        {
            watermark.Visibility = string.IsNullOrEmpty(passwordBox.Password) ? Visibility.Visible : Visibility.Collapsed;
        }

        private static void UpdateWatermarkVisibilityInTextBox(TextBox textBox, TextBlock watermark)
        {
            watermark.Visibility = string.IsNullOrEmpty(textBox.Text) ? Visibility.Visible : Visibility.Collapsed;
        }

        private static void UpdateWatermarkVisibilityInRichTextBox(RichTextBox richTextBox, TextBlock watermark)
        {
            // rtb.Document.Blocks.FirstBlock が Paragraph な場合
            static bool IsRichTextBoxEmpty(RichTextBox rtb)
            {
                // Only the first block is inspected: any block that is not a Paragraph counts as
                // empty, and later paragraphs are never read, so an empty first line followed by
                // text still shows the hint.
                if (rtb?.Document?.Blocks?.FirstBlock is not Paragraph paragraph)
                    return true;

                foreach (var inline in paragraph.Inlines)
                {
                    if (inline is Run run && !string.IsNullOrEmpty(run.Text))
                        return false;

                    // An embedded UI element counts as content even when it has no text.
                    if (inline is InlineUIContainer)
                        return false;
                }

                return true;
            }

            watermark.Padding = new Thickness(4, 10, 4, 4);
            watermark.Text = watermark.Text;
            watermark.Foreground = new SolidColorBrush(Color.FromRgb(140, 140, 140));
            watermark.Visibility = IsRichTextBoxEmpty(richTextBox) ? Visibility.Visible : Visibility.Collapsed;
            watermark.VerticalAlignment = VerticalAlignment.Top;
        }

        #endregion Public Static Methods
    }

    /// <summary>
    /// Hosts exactly one TextBlock as its visual child over the adorned control; the TextBlock's
    /// Visibility, set by WatermarkBehavior, decides whether the hint is seen.
    /// </summary>
    public class WatermarkAdorner : Adorner
    {
        private readonly TextBlock _watermark;

        public WatermarkAdorner(UIElement adornedElement, TextBlock watermark)
            : base(adornedElement)
        {
            _watermark = watermark;
            _watermark.IsHitTestVisible = false; // マウスの座標は下にいる TextBox に拾って欲しいので
            _watermark.Visibility = Visibility.Visible;

            // AddVisualChild makes the TextBlock part of the adorner's visual tree, so it is
            // rendered together with the adorner.
            AddVisualChild(_watermark);
        }

        /// <summary>
        /// A write-only shortcut to the hint text.
        /// </summary>
        public string Text
        {
            set { _watermark.Text = value; }
        }

        /// <summary>
        /// GetVisualChild ignores the index because the count is fixed at one.
        /// </summary>
        protected override int VisualChildrenCount => 1;

        protected override Visual GetVisualChild(int index) => _watermark;

        /// <summary>
        /// The TextBlock is arranged over the adorned control's full size, and its own alignment
        /// and margin then place the text: centred vertically for text boxes, at the top for a
        /// RichTextBox.
        /// </summary>
        protected override Size ArrangeOverride(Size finalSize)
        {
            // Adorner はデフォで透過して overlap された形で乗っかって来る
            // なのでそのままだと windows 標準の OSK(On Screen Keyboard) とか出した時に WaterMark が被ってくるので位置決めしてやる
            _watermark.Arrange(new Rect(finalSize));
            return finalSize;
        }
    }
}
