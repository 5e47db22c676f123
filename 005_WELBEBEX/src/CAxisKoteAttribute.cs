/*
 * Holds the settings for one label attribute of an axis kote and stores them in the registry. Each
 * setting is a separate value whose name is the attribute's Name plus a suffix such as "Attr" or
 * "Precision". The constructor works out from the type code whether the attribute is a numbering,
 * a fixed text or a numeric value. ReadFromRegistry then overwrites the stored fields, and
 * WriteToRegistry writes them back under the key shared with the axis kote dialog.
 */
using Microsoft.Win32;
using System.Windows.Forms;

namespace WELBEBEX
{
	public class CAxisKoteAttribute
	{
		public enum AttributesTypes
		{
			Manual = 0,
			Static = 1,
			Value = 2,
			Y_Value = 3,
			RoadHeight = 4,
			Station = 5,
			AxisDist = 6,
			DAxisHeight = 7,
			Height = 9,
			DAxisKoteHeight = 10,
			WidthDistance = 11,
			WidthHeight = 12
		}

		public string Name { get; set; }
		public string Description { get; set; }
		public string Attr { get; set; }
		public int Type { get; set; }
		public string Prefix { get; set; }
		public string Suffix { get; set; }
		public int Precision { get; set; }
		public string Value { get; set; }
		public bool Numbering { get; set; }
		public bool Numeric { get; set; }
		public bool Static { get; set; }

		//axis kote mode attribute structure
		public CAxisKoteAttribute(string strName, string strAttr, int nType)
		{
			Name = strName;
			Description = strAttr;
			Attr = null;
			Type = nType;
			Prefix = "";
			Suffix = "";
			Precision = 0;
			Value = "";
			// Type 0 counts upward from a start value, type 1 carries fixed text, and types 2–7
			// and 9–12 are formatted numbers. For every enum member exactly one of the three flags
			// is true.
			Numbering = (nType == 0);
			Numeric = (nType >= 2 && nType <= 7 || nType >= 9 && nType <= 12);
			Static = (nType == 1);
		}

		public override string ToString()
		{
			return Description;
		}

		#region Registry methods

		public void ReadFromRegistry()
		{
			// If the key has never been created, the constructor defaults stay in place.
			RegistryKey appkey = Registry.LocalMachine.OpenSubKey(Dlg123AXKOTE.C123_AXIS_KOTE_REG_KEY);

			if (appkey == null)
			{
				return;
			}

			// A missing Attr value reads as null, which the dialog treats as no block attribute
			// assigned. A missing Precision falls back to 1.
			Attr = (string)appkey.GetValue(Name + "Attr");
			Prefix = (string)appkey.GetValue(Name + "Prefix");
			Suffix = (string)appkey.GetValue(Name + "Suffix");
			Precision = System.Convert.ToInt32(appkey.GetValue(Name + "Precision", "1"));
			Value = (string)appkey.GetValue(Name + "Value");
		}

		public void WriteToRegistry()
		{
			RegistryKey appkey = Registry.LocalMachine.CreateSubKey(Dlg123AXKOTE.C123_AXIS_KOTE_REG_KEY);
			// A null Attr removes the stored value instead of writing it, so the next
			// ReadFromRegistry yields null again. The false argument suppresses the exception when
			// the value does not exist.
			if (Attr == null)
				appkey.DeleteValue(Name + "Attr", false);
			else
				appkey.SetValue(Name + "Attr", Attr);
			// Null strings are stored as empty strings because RegistryKey.SetValue rejects null.
			appkey.SetValue(Name + "Prefix", Prefix ?? "");
			appkey.SetValue(Name + "Suffix", Suffix ?? "");
			appkey.SetValue(Name + "Precision", Precision);
			appkey.SetValue(Name + "Value", Value ?? "");
		}

		#endregion

	}
}
