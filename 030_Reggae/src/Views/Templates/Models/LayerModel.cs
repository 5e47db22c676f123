/*
 * Shows a layer setting, stored as a string in a SingleProperty, as an editable name and color.
 * UpdateSource parses the string into a LayerSettings, and each later edit serializes the settings
 * back into the property through the model's own PropertyChanged handler. SelectedColor is a brush
 * for the palette entry at the color index.
 */
using Reggae.Models;
using Reggae.Models.Properties.Settings;
using Reggae.Views.ColorPaletteModels;
using System.ComponentModel;
using System.Windows.Media;

namespace Reggae.Views.Templates.Models
{
	public class LayerModel : Notify
	{
		private SingleProperty? property = null;
		private LayerSettings source;
		private bool updating;

		public string LayerName
		{
			get => source.Name;
			set => OnPropertyChanged(() => source.Name = value);
		}

		public int Color
		{
			get => source.Color;
			set => OnPropertyChanged(() => source.Color = value);
		}
		public bool IsRegistryDifferent => property.IsRegistryDifferent;
		public Brush SelectedColor { get; private set; }

		public LayerModel()
		{
			source = new LayerSettings();
			this.PropertyChanged += LayerModel_PropertyChanged;
		}
		private void Property_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			OnPropertyChanged(nameof(IsRegistryDifferent));
		}

		/// <summary>
		/// Edits reach the property only outside UpdateSource, and never for IsRegistryDifferent,
		/// which only echoes the property's own state.
		/// </summary>
		private void LayerModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == nameof(IsRegistryDifferent))
				return;

			if (updating)
				return;

			if (property != null)
				property.Value = source.ToString();

			if (e.PropertyName == nameof(Color))
			{
				// The color is truncated to a byte palette index, so 300 maps to entry 44, and a
				// missing entry shows white. Raising SelectedColor re-enters this handler and
				// writes the same string once more.
				SelectedColor = new SolidColorBrush(ColorManager.Instance[(byte)source.Color]?.Color ?? System.Windows.Media.Colors.White);
				OnPropertyChanged(nameof(SelectedColor));
			}
		}

		public void UpdateSource(SingleProperty? sp)
        {
			if (property != null)
				property.PropertyChanged -= Property_PropertyChanged;
			property = sp;
			property.PropertyChanged += Property_PropertyChanged;

			source = new LayerSettings();
			source.SetFromString(sp.Value);
			// The notifications below run with updating set, so loading neither writes the string
			// back nor rebuilds the brush in the handler.
			SelectedColor = ColorManager.Instance.GetBrush((byte)source.Color);

			updating = true;
			OnPropertyChanged(nameof(LayerName));
			OnPropertyChanged(nameof(Color));
			OnPropertyChanged(nameof(SelectedColor));
			OnPropertyChanged(nameof(IsRegistryDifferent));
			updating = false;
		}
	}
}
