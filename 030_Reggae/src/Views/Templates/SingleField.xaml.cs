/*
 * Code-behind for a single text field that commits its binding when the box loses focus.
 */
using System.Windows;
using System.Windows.Controls;

namespace Reggae.Views.Templates
{
	/// <summary>
	/// Interaction logic for SingleField.xaml
	/// </summary>
	public partial class SingleField : UserControl
	{
		public SingleField()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Writing to the source and then re-reading the target shows the text as the source
		/// accepted it.
		/// </summary>
		private void text_LostFocus(object sender, RoutedEventArgs e)
		{
			((TextBox)sender).GetBindingExpression(TextBox.TextProperty).UpdateSource();
			((TextBox)sender).GetBindingExpression(TextBox.TextProperty).UpdateTarget();
		}

	}
}
