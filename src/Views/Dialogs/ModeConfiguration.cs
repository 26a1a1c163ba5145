/*
 * Code-behind for the mode dialog; it only loads its markup, and ModeConfigurationCommand supplies
 * its view model.
 */
using System.Windows;
using System.Windows.Controls;
using PETWpf.ViewModels;
using Theme; using Theme.Unofficial; using Theme.Unofficial.ViewBase;

namespace PETWpf.Views.Dialogs {
    /// <summary>
    /// Interaction logic for ModeConfiguration.xaml
    /// </summary>
    public partial class ModeConfiguration : ZallanexDialog {
        public ModeConfiguration() {
            InitializeComponent();
        }
    }
}
