/*
 * Code-behind of a dialog that has no logic beyond loading its XAML content through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using Theme.Unofficial.ViewBase;

namespace PETWpf.Views.Dialogs
{
    /// <summary>
    /// ChannelConfiguration.xaml 的交互逻辑
    /// </summary>
    public partial class ChannelConfiguration : ZallanexDialog
    {
        public ChannelConfiguration()
        {
            InitializeComponent();
        }
    }
}
