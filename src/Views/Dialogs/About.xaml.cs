/*
 * Code-behind for the About dialog that only loads its XAML-defined content.
 */
using System.Windows;
using Theme.Unofficial.ViewBase;

namespace PETWpf.Views.Dialogs
{
    public partial class About : ZallanexDialog
    {
        public About()
        {
            InitializeComponent();
        }
    }
}
