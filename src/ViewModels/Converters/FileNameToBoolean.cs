/*
 * Checks whether a bound value can serve as a file name. It gives true only for a non-empty string
 * containing none of \ / : * ? " < > |, and false for null or empty values. For example, "song1"
 * gives true and "a:b" gives false; converting back is not supported.
 */
using System;
using System.Linq;
using System.Windows.Data;

namespace PETWpf.ViewModels.Converters
{
    class FileNameToBoolean : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                string s = value.ToString();
                if (s != "")
                {
                    return !(s.Contains('\\') || s.Contains('/') || s.Contains(':') || s.Contains('*') ||
                        s.Contains('?') || s.Contains('"') || s.Contains('<') || s.Contains('>') || s.Contains('|'));
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }          
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
