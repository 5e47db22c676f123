/*
 * Keeps a history of whole-vehicle snapshots for one ComplexVehicle. SaveCurrentState appends the
 * vehicle's current state. DeleteFromIndex cuts the history from an index to the end.
 */
using System.Collections;

namespace Autotrack.Models.VehicleModels.States
{
	public class StateManager : IReadOnlyList<ComplexVehicleState>
	{
		public ComplexVehicle Vehicle { get; }
		private List<ComplexVehicleState> states { get; } = new();
		/// <summary>
		/// An out-of-range index returns null instead of throwing.
		/// </summary>
		public ComplexVehicleState this[int st] => 0 <= st && st < Count ? states[st] : null;
		public int Count => states.Count;

		public StateManager(ComplexVehicle vehicle)
		{
			this.Vehicle = vehicle;
		}

		public void SaveCurrentState()
		{
			var st = Vehicle.CreateState();
			states.Add(st);
		}

		/// <summary>
		/// States are allowed to appear multiple times, thus we can only search for reference.
		/// </summary>
		public int GetIndexOf(ComplexVehicleState state)
		{
			for (int i = 0; i < states.Count; i++)
			{
				var o = states[i];
				// Reference comparison, so the first occurrence of that exact object wins.
				if (o == state) return i;
			}
			return -1;
		}

		public void DeleteFromIndex(int indexInclusive)
		{
			// An index at or past the end does nothing; a negative index makes RemoveRange throw.
			if (indexInclusive >= states.Count) return;
			states.RemoveRange(indexInclusive, states.Count - indexInclusive);
		}

		public IEnumerator<ComplexVehicleState> GetEnumerator() => states.GetEnumerator();

		IEnumerator IEnumerable.GetEnumerator() => states.GetEnumerator();
	}
}
