/*
 * Multi-binding converter that returns the first bound value and uses the others only as refresh
 * triggers. For a Language target it builds an XmlLanguage, and converting back writes only to the
 * first source.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace Elravo.UI.Wpf.Helper
{
    /// <summary>
    /// 複数の値のうち先頭の値(対象の値)をそのまま使うコンバーター。2つ目以降の値(データコンテキストなど)は、
    /// それが変わった時にも値を取り直させるためだけに渡される。言語に渡す時は、言語名を言語にする。
    /// </summary>
    public class UsingTargetValueCurrentLanguageConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // An empty values array gives null rather than an index exception.
            var value = values.Length > 0 ? values[0] : null;
            if (targetType == typeof(XmlLanguage))
            {
                // A null or non-string value falls back to the current UI culture name.
                return XmlLanguage.GetLanguage(value as string ?? CultureInfo.CurrentUICulture.Name);
            }
            return value;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // 選択された値を対象の値に戻し、残りは変えない
            var result = new object[targetTypes.Length];
            for (var i = 0; i < result.Length; i++)
            {
                result[i] = i == 0 ? value : Binding.DoNothing;
            }
            return result;
        }
    }
}
