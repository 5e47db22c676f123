using System;
using System.Drawing;
using System.Windows.Forms;

namespace OBDEREL
{
	internal static class DEF
	{
		public static Def_Text Text;
		public static Def_Display Display;
		public static Def_General General;

		#region "Epsilon definition"
		/// <summary>
		/// Comparison-epilon of kind 4
		/// </summary>
		public const double COMP_TOLERANCE_LVL4 = 0.000001;

		#endregion

		#region "Functions"
		/// <summary>
		/// Returns true when the difference is strictly less than 1e-6, so 1.0000005 equals 1.0,
		/// but 1.000001 does not equal 1.0.
		/// </summary>
		public static bool a_eq_b_4(double d0, double d1)
		{
			//compares 2 doubles and returns true, if main difference of them is < tolerance

			return (Math.Abs(d0 - d1) < COMP_TOLERANCE_LVL4);
		}

		/// <summary>
		/// An index outside the handled cases returns default(Color), which is empty and has no
		/// colour. CENTER_ACTIVE (4) has no case, so it falls into that default too.
		/// </summary>
		public static Color GetColor(int iColor)
		{
			Color funcRetVal = default(Color);

			switch (iColor)
			{
				case Def_Display_Color.BACK:
					funcRetVal = SystemColors.Control;
					break;
				case Def_Display_Color.AREA_ACTIVE:
					funcRetVal = Color.Blue; //aktive Fläche
					break;
				case Def_Display_Color.AREA:
					funcRetVal = Color.LightGray; //inaktive Flächen
					break;
				case Def_Display_Color.TERRA:
					funcRetVal = Color.Green; //Prof.
					break;
				case Def_Display_Color.CENTER:
					funcRetVal = Color.Black; //Achse
					break;
				case Def_Display_Color.AXISLINE:
					funcRetVal = Color.LightGray; //Querschnittsrichtung, radial durch Sektionszentrum
					break;
				case Def_Display_Color.SELECTED_VERTEX:
					funcRetVal = Color.Red;
					break;
			}

			return funcRetVal;
		}
		#endregion
	}
}
