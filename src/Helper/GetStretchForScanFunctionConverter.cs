/*
 * Chooses how a function's image fills its frame: true stretches it uniformly to fit, while false,
 * null or any non-bool shows it at its own size.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace Elravo.UI.Wpf.Helper
{
    /// <summary>
    /// スキャン機能なら画像を枠に合わせて伸縮し、それ以外は元の大きさで表示するコンバーター
    /// </summary>
    public class GetStretchForScanFunctionConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool isScanFunction && isScanFunction ? Stretch.Uniform : Stretch.None;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
