/*
 * A window that binds to itself to display the error text passed to its constructor.
 */
using System.Windows;

namespace _draviTix.Views
{
    public partial class ShowErrors : Window
    {
        public string ErrorText { get; }
        public ShowErrors(string errorText)
        {
            InitializeComponent();
            ErrorText = errorText;
            DataContext = this;
        }
    }
}
