/*
 * Code-behind for the model selection dialog; it only loads its markup, and its behaviour comes
 * from that markup's bindings.
 */
using System.Windows;
using System.Windows.Controls;
using Xceed.Wpf.Toolkit;
using Theme; using Theme.Unofficial; using Theme.Unofficial.ViewBase;

namespace PETWpf.Views.Dialogs {
    /// <summary>
    /// Interaction logic for ModelSelection.xaml
    /// </summary>
    public partial class ModelSelection : ZallanexDialog {
        public ModelSelection() {
            InitializeComponent();
        }
    }
}
