/*
 * Identifies an object by axis number, station number, name and side. Equality compares all four
 * fields. The hash uses only the name length. Axis uses IDs as dictionary keys, so any ID used
 * there must not have its fields changed afterwards.
 */
using Profiler.Construction;
using Profiler.Enums;

namespace Profiler
{
	public class ID : IActionData
	{
		public int AxisID, StationId;
		public string ObjectName;
		public DisplaySide ObjectSide;

		public ID(int axis, int station, string name = "", DisplaySide side = DisplaySide.MIDDLE)
		{
			AxisID = axis;
			StationId = station;
			ObjectName = name;
			ObjectSide = side;
		}

		public ID(ID id)
		{
			AxisID = id.AxisID;
			StationId = id.StationId;
			ObjectName = id.ObjectName;
			ObjectSide = id.ObjectSide;
		}

		public override int GetHashCode()
		{
			// Equal IDs have equal names and so equal hashes. All IDs whose names have the same
			// length share one bucket, for example every station ID with an empty name.
			return ObjectName.Length;
		}

		/// <summary>
		/// Returns false when passed null or a non-ID object.
		/// </summary>
		public override bool Equals(object obj)
		{
			ID id = obj as ID;
			if (id == null) return false;
			if (AxisID != id.AxisID) return false;
			if (StationId != id.StationId) return false;
			if (ObjectName.CompareTo(id.ObjectName) != 0) return false;
			if (ObjectSide != id.ObjectSide) return false;
			return true;
		}
		public override string ToString()
		{
			return "Axis= " + AxisID.ToString() + "Station= " + StationId.ToString();
		}
	}
}
