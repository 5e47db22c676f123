/*
 * Binds a checkbox to a SingleProperty whose value is an integer string: loading maps any nonzero
 * value to checked, and checking or unchecking writes "1" or "0" back through the model's own
 * PropertyChanged handler.
 */
using Reggae.Models;
using System.ComponentModel;

namespace Reggae.Views.Templates.Models
{
	public class CheckModel : Notify
	{
		private bool _isChecked;
		private SingleProperty? property = null;
		private bool _updating;

		public string Label { get; private set; }
		public bool IsChecked
		{
			get => _isChecked;
			set => OnPropertyChanged(() => _isChecked = value);
		}
		/// <summary>
		/// Reports true when no property is bound.
		/// </summary>
		public bool IsRegistryDifferent => property?.IsRegistryDifferent ?? true;

		public CheckModel()
		{
			this.PropertyChanged += LayerModel_PropertyChanged;
		}
		private void Property_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			OnPropertyChanged(nameof(IsRegistryDifferent));
		}
		private void LayerModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// The _updating flag stops the load in UpdateSource from writing the value it just
			// read back into the property.
			if (e.PropertyName == nameof(IsChecked) && !_updating)
			{
				var value = IsChecked ? "1" : "0";
				if (property != null)
					property.Value = value;
			}
		}
		/// <summary>
		/// Unsubscribing from the old property first keeps its events from refreshing this model
		/// after a switch.
		/// </summary>
		public void UpdateSource(SingleProperty? sp)
        {
			if (property != null)
				property.PropertyChanged -= Property_PropertyChanged;
			property = sp;
			property.PropertyChanged += Property_PropertyChanged;

			_updating = true;
			// Example: "2" loads as checked, while "0" and "abc" load as unchecked.
			var result = int.TryParse(sp.Value, out int i);
			if (result)
				IsChecked = i != 0;
			else
				IsChecked = false;
			_updating = false;

			Label = sp.Label;
			OnPropertyChanged(nameof(Label));
			OnPropertyChanged(nameof(IsRegistryDifferent));
		}



	}
}
