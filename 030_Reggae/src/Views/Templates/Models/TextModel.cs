/*
 * Shows a text style setting, stored as a string in a SingleProperty, as an editable name, font
 * and size. UpdateSource parses the string into TextStyleSettings, and each later edit serializes
 * it back into the property. The font list is shared by all instances.
 */
using Reggae.Models;
using Reggae.Models.Properties.Settings;
using System.Collections.Generic;
using System.ComponentModel;

namespace Reggae.Views.Templates.Models
{
	public class TextModel : Notify
	{
		private SingleProperty? property = null;
		private TextStyleSettings source;
		private bool updating;

		public string Name
		{
			get => source.Name;
			set => OnPropertyChanged(() => source.Name = value);
		}

		/// <summary>
		/// Width reads and writes the style's Size.
		/// </summary>
		public double Width
		{
			get => source.Size;
			set => OnPropertyChanged(() => source.Size = value);
		}

		public string Font
		{
			get => source.Font;
			set => OnPropertyChanged(() => source.Font = value);
		}

		public static IEnumerable<string> FontNames { get; }
		public bool IsRegistryDifferent => property.IsRegistryDifferent;

		/// <summary>
		/// Runs once before the type is first used, so the font list is fetched a single time.
		/// </summary>
		static TextModel()
        {
			FontNames = FontManager.GetFonts();
        }

		public TextModel()
		{
			source = new TextStyleSettings();
			this.PropertyChanged += LayerModel_PropertyChanged;
		}

		private void Property_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			OnPropertyChanged(nameof(IsRegistryDifferent));
		}

		/// <summary>
		/// Edits are written back only outside UpdateSource, and never for IsRegistryDifferent,
		/// which mirrors the property's own state.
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
			// Detaching from the previous property keeps its changes from raising
			// IsRegistryDifferent here after a switch.
			if (property != null)
				property.PropertyChanged -= Property_PropertyChanged;
			property = sp;
			property.PropertyChanged += Property_PropertyChanged;

			source = new TextStyleSettings();
			source.SetFromString(sp.Value);

			updating = true;
			OnPropertyChanged(nameof(Name));
			OnPropertyChanged(nameof(Font));
			OnPropertyChanged(nameof(Width));
			OnPropertyChanged(nameof(IsRegistryDifferent));
			updating = false;

		}





	}
}
