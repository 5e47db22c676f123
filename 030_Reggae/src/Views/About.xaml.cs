using System.Windows;
using System.Windows.Controls;

namespace Reggae.Views
{
	/// <summary>
	/// Interaction logic for aboutwindow.xaml
	/// </summary>
	public partial class About:Window
	{
		public About()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Closes without setting DialogResult, so ShowDialog returns false.
		/// </summary>
		private void ok_Click(object sender, RoutedEventArgs e)
		{
			Close();
		}
	}
}
