/*
 * Two WPF value converters between bool and Visibility, each the mirror of the other. True maps to
 * Visible and false to Collapsed. Converting back treats only Visible as true, so Hidden also
 * becomes false.
 */
using System;
using System.Windows;
using System.Windows.Data;
using PETWpf.ViewModels.Commands.CommandBases;

namespace PETWpf.ViewModels.Converters
{
    /// <summary>
    /// Fast the same with BooleanToVisibility, but easy for developers to use.
    /// </summary>
    class BooleanToVisibility : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A value that is not a bool throws on the cast.
            return (bool)value ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return (Visibility)value == Visibility.Visible;
        }
    }

    /// <summary>
    /// Used where the binding source holds a Visibility and the target expects a bool.
    /// </summary>
    class VisibilityToBoolean : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            return (Visibility) value == Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            return (bool) value ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
