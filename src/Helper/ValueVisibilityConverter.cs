/*
 * Collapses an element when the bound value is null or an empty string and shows it otherwise;
 * whitespace-only strings, zero and false still count as values and stay visible.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Elravo.UI.Wpf.Helper
{
    /// <summary>
    /// 値があれば表示、null か空文字なら非表示にするコンバーター
    /// </summary>
    public class ValueVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value == null || (value is string text && text.Length == 0) ? Visibility.Collapsed : Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
