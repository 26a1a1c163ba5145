using System;
using System.Windows.Data;

namespace PETWpf.ViewModels.Converters {
    /// <summary>
    /// Used to convert a number to string. param is the offset of the value.
    /// </summary>
    class NumberToString : IValueConverter {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            int v = (int)value;

            // -1 is shown as "--" and never has the offset added.
            if (v == -1) {
                return "--";
            }

            if (parameter != null) {
                // The parameter must be text of an integer, e.g. "1" turns 0 into "1"; other text
                // throws.
                v += Int32.Parse(parameter.ToString());
            }

            return v.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            throw new NotImplementedException();
        }
    }
}
