/*
 * Code-behind that passes its bound SingleProperty to the TextModel set as the DataContext of the
 * dock element whenever its own DataContext changes, and commits text edits on lost focus.
 */
using Reggae.Models;
using System.Windows;
using System.Windows.Controls;

namespace Reggae.Views.Templates
{
	public partial class TextStyle : UserControl
	{
		public TextStyle()
		{
			InitializeComponent();
			DataContextChanged += TextStyle_DataContextChanged;
		}

		private void TextStyle_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			// Requires a SingleProperty DataContext; any other type throws InvalidCastException.
			var sp = (SingleProperty)DataContext;
			((Models.TextModel)dock.DataContext).UpdateSource(sp);
		}

		private void text_LostFocus(object sender, RoutedEventArgs e)
		{
			((TextBox)sender).GetBindingExpression(TextBox.TextProperty).UpdateSource();
			((TextBox)sender).GetBindingExpression(TextBox.TextProperty).UpdateTarget();
		}
	}
}
