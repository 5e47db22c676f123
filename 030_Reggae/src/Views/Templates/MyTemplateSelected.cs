/*
 * Chooses the editor template for a SingleProperty from its Type: a checkbox for Bool, a shared
 * input for Double, Char and Int, and separate templates for layers, line types and text styles.
 */
using Reggae.Models;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Reggae.Views.Templates
{
	public class MyTemplateSelected : DataTemplateSelector
	{
		public DataTemplate Check { get; set; }
		public DataTemplate Input { get; set; }
		public DataTemplate TextStyle { get; set; }
		public DataTemplate Layer { get; set; }
		public DataTemplate Line { get; set; }
		public DataTemplate Empty { get; set; }

		public MyTemplateSelected()
		{

		}

		public override DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			var prop = item as SingleProperty;
			// Items that are not properties, null included, get Empty.
			if (prop == null)
				return Empty;

			// Starting from Empty covers any type value the switch does not list.
			var ret = Empty;
			switch (prop.Type)
			{
				case SupportedType.Bool:
					ret = Check;
					break;
				case SupportedType.Double:
				case SupportedType.Char:
				case SupportedType.Int:
					ret = Input;
					break;
				case SupportedType.Layer:
					ret = Layer;
					break;
				case SupportedType.Linetype:
					ret = Line;
					break;
				case SupportedType.Textstyle:
					ret = TextStyle;
					break;
			}
			return ret;
		}
	}
}
