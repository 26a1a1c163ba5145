using System;
using System.Windows.Data;

namespace PETWpf.ViewModels.Converters
{
    class NumbersArrayToVersion : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return values[0].ToString()+"."+values[1].ToString()+"."+values[2].ToString()+"."+values[3].ToString();
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
