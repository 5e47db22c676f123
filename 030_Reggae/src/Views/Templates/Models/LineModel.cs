/*
 * Shows a line type setting, stored as a string in a SingleProperty, as an editable name and
 * scale; UpdateSource parses the string into LinetypeSettings, and each later edit writes
 * source.ToString() back to the property.
 */
using Reggae.Models;
using Reggae.Models.Properties.Settings;
using System.ComponentModel;

namespace Reggae.Views.Templates.Models
{
	public class LineModel : Notify
	{
		private SingleProperty? property = null;
		private LinetypeSettings source;
		private bool updating;
		public string LineType
		{
			get => source.Name;
			set => OnPropertyChanged(() => source.Name = value);
		}
		public double Scale
		{
			get => source.Scale;
			set => OnPropertyChanged(() => source.Scale = value);
		}

		/// <summary>
		/// Requires UpdateSource to have bound a property first.
		/// </summary>
		public bool IsRegistryDifferent => property.IsRegistryDifferent;

		public LineModel()
		{
			source = new LinetypeSettings();
			this.PropertyChanged += LayerModel_PropertyChanged;
		}
		private void Property_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			OnPropertyChanged(nameof(IsRegistryDifferent));
		}
		/// <summary>
		/// Skips IsRegistryDifferent, which mirrors the property rather than an edit, and skips
		/// anything raised while UpdateSource is loading.
		/// </summary>
		private void LayerModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == nameof(IsRegistryDifferent))
				return;

			if (updating)
				return;

			if (property != null)
				property.Value = source.ToString();
		}

		public void UpdateSource(SingleProperty? sp)
        {
			if (property != null)
				property.PropertyChanged -= Property_PropertyChanged;
			property = sp;
			property.PropertyChanged += Property_PropertyChanged;

			source = new LinetypeSettings();
			source.SetFromString(sp.Value);

			// Setting updating around these notifications lets bindings refresh without the
			// reloaded string being written back.
			updating = true;
			OnPropertyChanged(nameof(LineType));
			OnPropertyChanged(nameof(Scale));
			OnPropertyChanged(nameof(IsRegistryDifferent));
			updating = false;

		}

	}
}
