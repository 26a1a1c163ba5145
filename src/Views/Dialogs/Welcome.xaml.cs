using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Theme.Unofficial.ViewBase;

namespace PETWpf.Views.Dialogs
{
    public partial class Welcome : Theme.Unofficial.ViewBase.ZallanexDialog
    {
        /// <summary>
        /// Welcome dialog; its button closes it with a true result.
        /// </summary>
        public Welcome()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Closes with a true result, which starts a new playlist.
        /// </summary>
        private void nextButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
