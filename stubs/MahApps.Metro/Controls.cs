// Stand-in for MahApps.Metro: the window, content control and numeric box the program uses,
// as plain WPF controls with the same members.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;

[assembly: XmlnsDefinition("http://metro.mahapps.com/winfx/xaml/controls", "MahApps.Metro.Controls")]
[assembly: XmlnsPrefix("http://metro.mahapps.com/winfx/xaml/controls", "Controls")]

namespace MahApps.Metro.Controls
{
    /// <summary>A window with a styled title bar and glow border.</summary>
    public class MetroWindow : Window
    {
        /// <summary>
        /// These six properties are only stored, and nothing in this stub reads them, so no title
        /// colour, glow edge or disabled caption button appears. In MahApps, MetroWindow applies
        /// them to its title bar, glow windows and caption buttons.
        /// </summary>
        public static readonly DependencyProperty TitleForegroundProperty =
            DependencyProperty.Register(nameof(TitleForeground), typeof(Brush), typeof(MetroWindow), new PropertyMetadata(new SolidColorBrush(Colors.White)));
        public static readonly DependencyProperty GlowBrushProperty =
            DependencyProperty.Register(nameof(GlowBrush), typeof(Brush), typeof(MetroWindow), new PropertyMetadata(null));
        public static readonly DependencyProperty NonActiveGlowBrushProperty =
            DependencyProperty.Register(nameof(NonActiveGlowBrush), typeof(Brush), typeof(MetroWindow), new PropertyMetadata(null));
        public static readonly DependencyProperty IsCloseButtonEnabledProperty =
            DependencyProperty.Register(nameof(IsCloseButtonEnabled), typeof(bool), typeof(MetroWindow), new PropertyMetadata(true));
        public static readonly DependencyProperty IsMaxRestoreButtonEnabledProperty =
            DependencyProperty.Register(nameof(IsMaxRestoreButtonEnabled), typeof(bool), typeof(MetroWindow), new PropertyMetadata(true));
        public static readonly DependencyProperty IsMinButtonEnabledProperty =
            DependencyProperty.Register(nameof(IsMinButtonEnabled), typeof(bool), typeof(MetroWindow), new PropertyMetadata(true));

        public Brush TitleForeground { get => (Brush)GetValue(TitleForegroundProperty); set => SetValue(TitleForegroundProperty, value); }
        public Brush GlowBrush { get => (Brush)GetValue(GlowBrushProperty); set => SetValue(GlowBrushProperty, value); }
        public Brush NonActiveGlowBrush { get => (Brush)GetValue(NonActiveGlowBrushProperty); set => SetValue(NonActiveGlowBrushProperty, value); }
        public bool IsCloseButtonEnabled { get => (bool)GetValue(IsCloseButtonEnabledProperty); set => SetValue(IsCloseButtonEnabledProperty, value); }
        public bool IsMaxRestoreButtonEnabled { get => (bool)GetValue(IsMaxRestoreButtonEnabledProperty); set => SetValue(IsMaxRestoreButtonEnabledProperty, value); }
        public bool IsMinButtonEnabled { get => (bool)GetValue(IsMinButtonEnabledProperty); set => SetValue(IsMinButtonEnabledProperty, value); }
    }

    /// <summary>The window that draws a MetroWindow's glow edge.</summary>
    public class GlowWindow : Window
    {
    }

    /// <summary>A content control that animates content changes unless transitions are off.</summary>
    public class MetroContentControl : ContentControl
    {
        /// <summary>
        /// TransitionsEnabled is only stored here, and content is never animated. MahApps'
        /// MetroContentControl plays a transition while it is true.
        /// </summary>
        public static readonly DependencyProperty TransitionsEnabledProperty =
            DependencyProperty.Register(nameof(TransitionsEnabled), typeof(bool), typeof(MetroContentControl), new PropertyMetadata(true));

        public bool TransitionsEnabled { get => (bool)GetValue(TransitionsEnabledProperty); set => SetValue(TransitionsEnabledProperty, value); }
    }

    /// <summary>A numeric input box; a cleared box has a null Value.</summary>
    public class NumericUpDown : TextBox
    {
        /// <summary>
        /// MahApps' NumericUpDown is a Control with up and down buttons and Minimum and Maximum
        /// limits. This one is a plain TextBox instead: any text that double.TryParse rejects in
        /// the current culture sets Value to null.
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register(nameof(Value), typeof(double?), typeof(NumericUpDown),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((NumericUpDown)d).ShowValue()));

        public NumericUpDown()
        {
            TextChanged += (s, e) => Value = double.TryParse(Text, out var value) ? value : (double?)null;
        }

        public double? Value { get => (double?)GetValue(ValueProperty); set => SetValue(ValueProperty, value); }

        private void ShowValue()
        {
            var text = Value?.ToString() ?? string.Empty;
            if (Text != text && !(double.TryParse(Text, out var shown) && shown == Value))
            {
                Text = text;
            }
        }
    }
}
