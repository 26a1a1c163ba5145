namespace PETWpf.Views.Dialogs
{
    using Theme.Unofficial.ViewBase;

    /// <summary>
    /// FrameConfiguration.xaml 的交互逻辑
    /// </summary>
    public partial class FrameConfiguration : ZallanexDialog
    {
        /// <summary>
        /// Initializes a new instance of the FrameConfiguration class
        /// </summary>
        public FrameConfiguration()
        {
            // Builds the repeat and interval spin boxes declared in XAML, each with Minimum 0.
            InitializeComponent();
        }
    }
}
