/*
 * Turns a vehicle speed into a step distance and a timer interval. The step starts at the
 * configured maximum and drops to 0.01 when steps would come more than 400 ms apart.
 */
using Autotrack.Models;
using Autotrack.Models.VehicleModels;
using Bricscad.ApplicationServices;

namespace Autotrack.Runners.ManualRunners;

public class TimeManager
{
	public Autotrack.Models.Speed? Speed {get;private set;}
	GlobalSettings settings {get;}
	double maxMoveDistance => settings.CurrentMaxStep;
	public int RefreshRate {get;set;} = 100;
	public int MoveRate {get;set;} = 100;
	public double MoveDistance {get;set;} = 0.1;
	double minMoveDistance = 0.01;

	public TimeManager() {
		settings = myPlugin.DI.Get<GlobalSettings>();
	}

	public void RefreshSpeed(Models.Speed newSpeed) {
		Speed = newSpeed;
		MoveDistance = maxMoveDistance;
		if (newSpeed.IsMoving) {
			// For example, 2 m/s with a 0.5 step gives 4 steps per second, so the interval is 250
			// ms.
			var tg = newSpeed.SpeedMS / MoveDistance;
			var rateMs = 1 / tg  * 1000;
			
			if (Math.Abs(rateMs) > 400) {
				MoveDistance = minMoveDistance;
				tg = newSpeed.SpeedMS / MoveDistance;
				rateMs = 1 / tg  * 1000;
			}

			MoveRate = (int) rateMs;
			MoveRate = Math.Abs(MoveRate);
		} else {
			MoveRate = 1;
		}
	}
}
