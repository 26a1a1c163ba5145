// A small stand-in written for this project, replacing the ZallanexElectric.Theme library.
// It holds only the members the program calls: a message box that shows localized text.

using System;
using System.Windows;

namespace Theme.Unofficial.ViewBase
{
    /// <summary>
    /// Shows a message box whose text and caption may be resource keys of the application
    /// (for example "ErrorMessageBoxTitle" or "NCM_05"). A key found in the application's
    /// resources is replaced by its string; any other text is shown as it is.
    /// </summary>
    public static class ZallanexMessageBox
    {
        public static MessageBoxResult Show(string text, string caption, MessageBoxButton button, MessageBoxImage icon)
        {
            Application app = Application.Current;

            // Windows may only be touched on the UI thread, so calls from other threads are
            // passed over to it.
            if (app != null && !app.Dispatcher.CheckAccess())
            {
                return app.Dispatcher.Invoke(() => Show(text, caption, button, icon));
            }

            string message = Lookup(app, text);
            string title = Lookup(app, caption);
            Window owner = FindOwner(app);

            if (owner != null)
            {
                return MessageBox.Show(owner, message, title, button, icon);
            }

            return MessageBox.Show(message, title, button, icon);
        }

        /// <summary>
        /// Returns the application's string resource named by the given text, or the text itself
        /// when no such string resource exists.
        /// </summary>
        private static string Lookup(Application app, string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text ?? string.Empty;
            }

            if (app != null)
            {
                string resource = app.TryFindResource(text) as string;
                if (resource != null)
                {
                    return resource;
                }
            }

            return text;
        }

        private static Window FindOwner(Application app)
        {
            if (app == null)
            {
                return null;
            }

            Window main = app.MainWindow;
            if (main != null && main.IsVisible)
            {
                return main;
            }

            return null;
        }
    }
}
