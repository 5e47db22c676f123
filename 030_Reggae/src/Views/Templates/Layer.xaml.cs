/*
 * Layer template that passes each new SingleProperty DataContext to the LayerModel on its inner
 * dock, commits and re-reads text bindings when a text box loses focus, and opens the color picker
 * when the color is pressed.
 */
using Reggae.Views.Templates.Models;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Reggae.Views.Templates
{
	/// <summary>
	/// Interaction logic for Layer.xaml
	/// </summary>
	public partial class Layer:UserControl
	{
		public Layer()
		{
			InitializeComponent();
			DataContextChanged+= UserControl_DataContextChanged;
		}

		private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			var model = (Reggae.Models.SingleProperty)DataContext;
			var layerModel = (LayerModel)dock.DataContext;
			layerModel.UpdateSource(model);
		}
		private void text_LostFocus(object sender, RoutedEventArgs e)
		{
			((TextBox)sender).GetBindingExpression(TextBox.TextProperty).UpdateSource();
			((TextBox)sender).GetBindingExpression(TextBox.TextProperty).UpdateTarget();
		}
		private void color_Down(object? sender, MouseButtonEventArgs e)
		{
			var m = (LayerModel)dock.DataContext;
			// The current color is cast to byte as the picker's preset; a cancelled dialog returns
			// null and leaves the color unchanged.
			var ci = ColorPaletteWindow.Start((byte)m.Color);
			if(ci != null)
			{
				m.Color=ci.Index;
			}
		}
	}
}
