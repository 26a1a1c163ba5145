/*
 * Code-behind for the main window; it only loads its XAML.
 */
using Theme.Unofficial.ViewBase;

namespace PETWpf.Views
{
    public partial class MainWindow : ZallanexWindow
    {
        public MainWindow()
        {
            InitializeComponent();
        }
    }
}
