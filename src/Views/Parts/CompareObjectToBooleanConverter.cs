/*
 * Yields true when the first two multi-binding values are one reference, so separately boxed equal
 * numbers give false; converting back throws NotSupportedException.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Elravo.UI.Wpf.Views.Parts
{
    public class CompareObjectToBooleanConverter : IMultiValueConverter
    {
        public object Convert(object[] value, Type type, object parameter, CultureInfo culture)
        {
            return value[0] == value[1];
        }

        public object[] ConvertBack(object value, Type[] type, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
