/*
 * A validation rule that rejects text containing a backslash, slash, colon, asterisk, question
 * mark, double quote, angle bracket or pipe, and shows the FileNameToolTip resource as the
 * message.
 */
using System.Windows.Controls;
using System.Windows;
using System.Globalization;
using System.Linq;

namespace PETWpf.ViewModels.Converters
{
    public class FileNameValidation : ValidationRule
    {
        private const string ILLEGAL_CHARS = "\\/:*?\"<>|";

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            // Each character is tested against the string form of the value. For example,
            // "clip.bmp" passes, "a:b" fails, and an empty string passes.
            if (  value.ToString().Contains("\\")
                || value.ToString().Contains("/")
                || value.ToString().Contains(":")
                || value.ToString().Contains("*")
                || value.ToString().Contains("?")
                || value.ToString().Contains("\"")
                || value.ToString().Contains("<")
                || value.ToString().Contains(">")
                || value.ToString().Contains("|"))
            {
                return new ValidationResult(false, Application.Current.Resources["FileNameToolTip"].ToString());
            }

            return new ValidationResult(true, null);
        }
    }
}
