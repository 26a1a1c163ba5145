/*
 * One-way WPF value converter for displaying frame file names; the grid binds to it but never
 * writes a name back through it.
 */
using System;
using System.IO;
using System.Windows.Data;

namespace PETWpf.ViewModels.Converters
{
    /// <summary>
    /// Shows a frame's file name without its extension; null stays null.
    /// </summary>
    class FileNameToShortName : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string name = value as string;
            // Any non-string value also yields null; a string loses its folder and its extension,
            // e.g. "sounds\beep.wav" gives "beep".
            return name == null ? null : Path.GetFileNameWithoutExtension(name);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only one-way bindings may use this converter.
            throw new NotSupportedException();
        }
    }
}
