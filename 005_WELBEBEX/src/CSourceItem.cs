/*
 * Represents one entry of the "Mehrfaches Einfügen" list. It holds a placement mode for kotes, the
 * numeric type code the dialog dispatches on, whether the entry is checked, and, for interval
 * modes, the typed interval text and its parsed value.
 */
using System;

namespace WELBEBEX
{
	public class CSourceItem
	{
		public string Description { get; set; }
		public int Type { get; set; }
		public KotePositions Kote { get; set; }
		public bool Checked { get; set; }
		public string IntervalString { get; set; }
		public bool HasInterval { get; set; }
		public double Interval { get; set; }

		public CSourceItem(string strText, KotePositions kotePositions)
		{
			Description = strText;

			Kote = kotePositions;
			Type = 0;
			// Maps the position enum to the codes 0–6 that Dlg123AXKOTE.btnOk_Click switches on.
			// Any other enum value keeps 0.
			switch (Kote)
			{
				case KotePositions.GeometricPoints: Type = 0; break;
				case KotePositions.PolylineInterval: Type = 1; break;
				case KotePositions.AxisInterval: Type = 2; break;
				case KotePositions.AxisPoints: Type = 3; break;
				case KotePositions.Profiles: Type = 4; break;
				case KotePositions.LS: Type = 5; break;
				case KotePositions.Manual: Type = 6; break;
			}

			Checked = false;
			IntervalString = "";
			// Only the polyline interval (1) and station interval (2) modes need an interval
			// value.
			HasInterval = this.Type == 1 || this.Type == 2;
			Interval = 0;
		}

		public override string ToString()
		{
			return Description;
		}

		/// <summary>
		/// Parses IntervalString with the current culture into Interval. On failure, including an
		/// empty string, Interval becomes 0 and false is returned. Either way, any previously
		/// seeded Interval is replaced.
		/// </summary>
		public bool ConvertInterval()
		{
			try
			{
				Interval = Convert.ToDouble(IntervalString);
			}
			catch
			{
				Interval = 0.0;
				return false;
			}

			return true;
		}
	}
}
