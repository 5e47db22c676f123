namespace CadPlugin.Clothoide
{
    /// <summary>
    /// Interaction logic for ClothoideDrawView.xaml
    /// </summary>
    public partial class ClothoideDrawView : System.Windows.Window
    {
        /// <summary>
        /// Neither this constructor nor the XAML sets the DataContext for the bindings.
        /// </summary>
        public ClothoideDrawView()
        {
            InitializeComponent();
        }
    }
}
