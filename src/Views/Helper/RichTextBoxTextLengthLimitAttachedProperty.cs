/*
 * Declares a Boolean attached property, IsTextLengthLimit, that any element can carry from XAML or
 * code. It reads as true on elements where it was never set.
 */
using System.Windows;

namespace Elravo.UI.Wpf.Views.Helper
{
    public static class RichTextBoxTextLengthLimitAttachedProperty
    {
        public static bool GetIsTextLengthLimit(DependencyObject element)
        {
            // The cast holds because the registered type and default are both bool.
            return (bool)element.GetValue(IsTextLengthLimitProperty);
        }

        public static void SetIsTextLengthLimit(DependencyObject element, bool value)
        {
            element.SetValue(IsTextLengthLimitProperty, value);
        }

        // Using a DependencyProperty as the backing store for IsTextLengthLimit.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty IsTextLengthLimitProperty =
            DependencyProperty.RegisterAttached("IsTextLengthLimit", typeof(bool), typeof(RichTextBoxTextLengthLimitAttachedProperty), new PropertyMetadata(true));
    }
}
