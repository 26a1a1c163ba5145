/*
 * Binds a value to a flag: true when the bound value equals the converter parameter; converting
 * back returns the incoming value unchanged.
 */
using System;
using System.Windows.Data;

namespace PETWpf.ViewModels.Converters
{
    internal class EnumToBoolean : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value.Equals(parameter);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }
    }
}
