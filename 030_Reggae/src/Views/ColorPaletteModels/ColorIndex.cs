/*
 * Pairs a palette index with a WPF color, built either from a packed 24-bit RGB integer or from
 * text in the form "index_RRGGBB"; ToString writes that same text form back.
 */
using System;
using System.Windows.Media;

namespace Reggae.Views.ColorPaletteModels
{
	public class ColorIndex
	{
		public byte Index { get; set; }
		public Color Color { get; set; }

		public ColorIndex(byte index, int rgb)
		{
			this.Index = index;
			// Example: rgb 0xFF8000 gives r=255, g=128, b=0, and any bits above the low 24 are
			// masked off.
			var r = (byte)((rgb >> 16) & 0xFF);
			var g = (byte)((rgb >> 8) & 0xFF);
			var b = (byte)(rgb & 0xFF);
			Color = Color.FromRgb(r, g, b);
		}

		public ColorIndex(string text)
		{
			try
			{
				// Expects "index_RRGGBB"; malformed input is caught below, which leaves the
				// properties as already set.
				var split = text.Split('_');
				Index = Byte.Parse(split[0]);

				var s = split[1].Substring(0, 2);
				string hexValue1 = s;
				int intValue1 = Convert.ToInt32(hexValue1, 16);
				s = split[1].Substring(2, 2);
				string hexValue2 = s;
				int intValue2 = Convert.ToInt32(hexValue2, 16);
				s = split[1].Substring(4, 2);
				string hexValue3 = s;
				int intValue3 = Convert.ToInt32(hexValue3, 16);

				Color = Color.FromRgb((byte)intValue1, (byte)intValue2, (byte)intValue3);
			}
			catch (Exception e)
			{ 
			}

		}

		public override string ToString()
		{
			// Multiplication binds tighter than shift, so this packs R<<16 | G<<8 | B; a color of
			// (255,128,0) prints as "FF8000".
			int red = Color.R << 4 * 4 | Color.G << 4 * 2 | Color.B << 4 * 0;

			var s = red.ToString("X6");

			return $"{Index}_{s}";
		}

	}
}
