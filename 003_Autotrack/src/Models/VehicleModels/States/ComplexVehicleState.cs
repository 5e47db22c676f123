/*
 * An ordered, read-only snapshot of the per-unit VehicleStates. The constructor copies the given
 * states into a private list, so later changes to the source list do not affect it.
 */
using System.Collections;

namespace Autotrack.Models.VehicleModels.States
{
	public class ComplexVehicleState : IReadOnlyList<VehicleState>
	{
		private List<VehicleState> states = new List<VehicleState>();

		public IEnumerable<VehicleState> States => states;

		public ComplexVehicleState(IEnumerable<VehicleState> states)
		{
			this.states.AddRange(states.ToArray());
		}

		public int Count => states.Count;
		public VehicleState this[int index] => states[index];

		public IEnumerator<VehicleState> GetEnumerator() => states.GetEnumerator();
		
		IEnumerator IEnumerable.GetEnumerator() => states.GetEnumerator();
	}
}
