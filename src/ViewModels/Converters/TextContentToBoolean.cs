/*
 * Binding converter that yields true when the value's string form is not empty; null yields false.
 * It converts one way only.
 */
using System;
using System.Windows.Data;

namespace PETWpf.ViewModels.Converters {
    class TextContentToBoolean : IValueConverter {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            if (value != null) {
                return value.ToString() != "";
            }
            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            throw new NotImplementedException();
        }
    }
}
