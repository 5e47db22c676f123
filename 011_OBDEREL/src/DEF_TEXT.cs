using System;
using System.Windows.Forms;

namespace OBDEREL
{
	#region "Text-Settings"
	public class Def_General
	{
		public Def_General_Help Help;
		public Def_General_Text Text;
	}

	public class Def_General_Help
	{
		/// <summary>
		/// Help page codes passed to the help call, alongside the section codes 77 and 97.
		/// </summary>
		public const short ELLING = 110;
		public const short NULLQSECT = 112;
	}

	public class Def_General_Text
	{
		//Overall
		public const string OPTIONS = " Optionen - "; //Window title
		/// <summary>
		/// Every combobox on the 123 forms shows this as its first item, so an index of 0 there
		/// means nothing has been chosen.
		/// </summary>
		public const string COMBOBOX_ITEM_NONE = "<kein>"; //first combobox item on every 123 form
	}

	public class Def_Text
	{
		public Def_Text_Warning Warning;
		public Def_Text_Format Format;
	}

	public class Def_Text_Warning
	{
		//statustexts
		public const string DESCRNOTSTORED = "*WARNING* Description could not been stored."; //internal warning
		public const string NOAREA = "*WARNING* No Areas were found."; //Warning
		public const string NOAREAADDED = "*WARNING* Adding of Area failed."; //Warning
		public const string SPECIALSECTFAILED = "*WARNING* Set for special Section failed."; //Internal warning
	}

	/// <summary>
	/// These formats are separate from the C123SECTOPT properties. CURVE has four decimals here,
	/// while CurveFormat has five, so changing one does not change the other.
	/// </summary>
	public class Def_Text_Format
	{
		//text-format for outputs with fixed format (full length and decimals)
		public const string STATION = "#0.000";
		public const string CURVE = "#0.0000";
		public const string DISTANCE = "#0.00";
		public const string COORDINATE = "#0.000";
		public const string AREA = "#0.00";
		public const string CORR_FACTOR = "#0.0000000";
	}

	/// <summary>
	/// The counts match the decimals in Def_Text_Format: DISTANCE and AREA use 2, STATION and
	/// COORDINATE use 3.
	/// </summary>
	public class Def_Default_Decimals
	{
		//default decimals for fixed format (full length and decimals) outputs
		public const int DISTANCE = 2;
		public const int STATION = 3;
		public const int KOORDINATE = 3;
		public const int AREA = 2;
	}
	#endregion

	#region "Display-Settings"
	public class Def_Display
	{
		public Def_Display_Color Color;
		public Def_Display_Element Element;
	}

	/// <summary>
	/// These are GetColor's case values and must stay unique within this class. BACK is 9, apart
	/// from the others, which run from 0 to 6.
	/// </summary>
	public class Def_Display_Color
	{
		//indexes colors of displayed element
		public const int BACK = 9;
		public const int AREA = 0;
		public const int TERRA = 2;
		public const int CENTER = 3;
		public const int AREA_ACTIVE = 1;
		public const int CENTER_ACTIVE = 4;
		public const int AXISLINE = 5;
		public const int SELECTED_VERTEX = 6;
	}

	public class Def_Display_Element
	{
		public Def_Display_Element_Type Type;
	}

	/// <summary>
	/// Several type values share the same number: AREA and LENGTH are both 0, and AREA_ACTIVE and
	/// LENGTH_ACTIVE are both 1. A comparison therefore cannot tell those pairs apart.
	/// </summary>
	public class Def_Display_Element_Type
	{
		//indexes DisplayType of displayed element
		public const int AREA = 0;
		public const int LENGTH = 0;
		public const int TERRAIN = 2;
		public const int CENTER = 3;
		public const int AREA_ACTIVE = 1;
		public const int LENGTH_ACTIVE = 1;
		public const int AXISLINE = 5;
	}
	#endregion
}
