/*
 * Shows an element only when the bound value is an int greater than zero; zero, negatives, null
 * and other types, including long or string, collapse it.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Elravo.UI.Wpf.Helper
{
    /// <summary>
    /// 数値が1以上なら表示、それ以外は非表示にするコンバーター
    /// </summary>
    public class IntToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is int count && count > 0 ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
