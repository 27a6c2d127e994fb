/*
 * Enables a setting control from a bound value. A bool passes through unchanged, null counts as
 * controllable, and any other non-null value, such as a reason string, gives false.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Elravo.UI.Wpf.Helper
{
    /// <summary>
    /// 設定を操作できるか(無効の理由がない、または true)を返すコンバーター
    /// </summary>
    public class CanControlSettingsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool canControl ? canControl : value == null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
