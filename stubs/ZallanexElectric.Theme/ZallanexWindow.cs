// A small stand-in written for this project, replacing the ZallanexElectric.Theme library.
// It holds only the members the program calls: the base class of the main window.

using System.Windows;

namespace Theme.Unofficial.ViewBase
{
    /// <summary>
    /// Base class of the program's main window. The derived window supplies all content from its
    /// own XAML; this class only sets the shared window defaults.
    /// </summary>
    public class ZallanexWindow : Window
    {
        public ZallanexWindow()
        {
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            UseLayoutRounding = true;
            SnapsToDevicePixels = true;
        }
    }
}
