/*
 * Converts a boxed double to int by truncating toward zero, so 2.9 gives 2 and -2.9 gives -2;
 * converting back returns the value unchanged.
 */
using System;
using System.Windows.Data;

namespace PETWpf.ViewModels.Converters
{
    class FloatToInt:IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return (int)(double)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }
    }
}
