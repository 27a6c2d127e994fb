/*
 * Turns a bound inactive-reason value into tooltip text with ToString; null stays null, so WPF
 * shows no tooltip when there is no reason.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Elravo.UI.Wpf.Helper
{
    /// <summary>
    /// 設定が無効な理由をツールチップの文字列にするコンバーター(理由がなければツールチップなし)
    /// </summary>
    public class SettingInactiveReasonToToolTipConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value?.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
