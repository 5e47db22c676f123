/*
 * A snapshot of one unit: a new CurrentPosition built from the given position, plus the steering
 * angle in degrees.
 */
namespace Autotrack.Models.VehicleModels.States
{
	public class VehicleState
	{
		public ICurrentPosition Position { get; private set; }
		public double SteerAngleDeg { get; private set; }

		public VehicleState(CurrentPosition position, double steerAngleDeg)
		{
			this.Position = new CurrentPosition(position);
			this.SteerAngleDeg= steerAngleDeg;
		}
	}
}
