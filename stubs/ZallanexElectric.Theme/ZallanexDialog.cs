// A small stand-in written for this project, replacing the ZallanexElectric.Theme library.
// It holds only the members the program calls: the base class of the program's dialogs.

using System.Windows;

namespace Theme.Unofficial.ViewBase
{
    /// <summary>
    /// Base class of the program's modal dialogs: fixed size, centred on the owner and kept out
    /// of the taskbar. Derived dialogs supply all content from their own XAML and may override
    /// any of these settings there.
    /// </summary>
    public class ZallanexDialog : Window
    {
        public ZallanexDialog()
        {
            ShowInTaskbar = false;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            ResizeMode = ResizeMode.NoResize;
            UseLayoutRounding = true;
            SnapsToDevicePixels = true;
        }
    }
}
