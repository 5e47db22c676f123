/*
 * Check-box template that hands each new SingleProperty DataContext to the CheckModel on its inner
 * dock, so that model follows whichever property the template shows.
 */
using Reggae.Views.Templates.Models;
using System.Windows;
using System.Windows.Controls;

namespace Reggae.Views.Templates
{
	/// <summary>
	/// Interaction logic for Check.xaml
	/// </summary>
	public partial class Check:UserControl
	{
		public Check()
		{
			InitializeComponent();
			DataContextChanged+= Check_DataContextChanged;
		}

		private void Check_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			var model = (Reggae.Models.SingleProperty)DataContext;
			var checkModel = (CheckModel)dock.DataContext;
			checkModel.UpdateSource(model);
		}
	}
}
