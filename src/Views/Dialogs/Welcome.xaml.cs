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
        /// Welcome dialog with no logic of its own.
        /// </summary>
        public Welcome()
        {
            InitializeComponent();
        }
    }
}
