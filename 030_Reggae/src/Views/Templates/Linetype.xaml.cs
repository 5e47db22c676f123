/*
 * Code-behind that hands its bound SingleProperty to the LineModel set as the DataContext of the
 * dock element, and commits text edits when a box loses focus.
 */
using Reggae.Models;
using System.Windows;
using System.Windows.Controls;

namespace Reggae.Views.Templates
{
	/// <summary>
	/// Interaction logic for Linetype.xaml
	/// </summary>
	public partial class Linetype : UserControl
	{
		public Linetype()
		{
			InitializeComponent();
			DataContextChanged += Linetype_DataContextChanged;
		}

		private void Linetype_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			// The cast requires the template to be bound to a SingleProperty; any other type
			// throws InvalidCastException.
			var sp = (SingleProperty)DataContext;
			((Models.LineModel)dock.DataContext).UpdateSource(sp);
		}

		/// <summary>
		/// Pushing the text to the source and then reading it back shows the value as the source
		/// stored it.
		/// </summary>
		private void text_LostFocus(object sender, RoutedEventArgs e)
		{
			((TextBox)sender).GetBindingExpression(TextBox.TextProperty).UpdateSource();
			((TextBox)sender).GetBindingExpression(TextBox.TextProperty).UpdateTarget();
		}
	}
}
