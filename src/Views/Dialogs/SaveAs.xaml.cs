/*
 * Code-behind for the Save As dialog that only loads its XAML-defined content.
 */
using System.Windows;
using Theme.Unofficial.ViewBase;

namespace PETWpf.Views.Dialogs
{
    public partial class SaveAs : ZallanexDialog
    {
        public SaveAs()
        {
            InitializeComponent();
        }
    }
}
