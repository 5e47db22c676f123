/*
 * Drives the vehicle in real time on a background task. Each cycle sleeps for the current move
 * interval from TimeManager. If the speed says the vehicle is moving, it then advances the vehicle
 * by the move distance, recalculates its outline and redraws everything; otherwise, after a
 * steering change, it redraws only the wheels. Speed changes of the vehicle feed TimeManager, and
 * Stop unsubscribes, cancels and blocks until the loop task ends.
 */
using System.Windows;
using Bricscad.ApplicationServices;
using Autotrack.Models;
using Autotrack.Models.Drawing;
using Autotrack.Models.OutlineCalculations;
using Autotrack.Models.VehicleModels;
using Autotrack.Runners.ManualRunners;

namespace Autotrack.Runners;

public class ManualRunner: RunnerBase, IDisposable
{
	/// <summary>
	/// Every sleep slice is divided by this value, so 2 halves each wait and runs the simulation
	/// twice as fast.
	/// </summary>
	public static double TimeScale { get; set; } = 1;
	Task? current;
	ThreadManager thread { get; }
	DrawManager drawManager { get; }
	OutlineCalculator calculator { get; }
	TimeManager timing { get; }

	// Flag for the steering wheel changes, so that, if the car moves with the steering wheel, only one redraw happens.
	bool steerChanged = false;

	public ManualRunner(Document document, ComplexVehicle vehicle, OutlineCalculator calc) : base(document, vehicle, false)
	{
		timing = new();

		var v = vehicle.FrontVehicle;

		timing.RefreshSpeed(v.Speed);

		v.SpeedChanged += V_SpeedChanged;

		thread = myPlugin.DI.Get<ThreadManager>();
		drawManager = myPlugin.DI.Get<DrawManager>();
		calculator = calc;

		vehicle.SteerChanged += () => steerChanged = true;
	}

	private void V_SpeedChanged()
	{
		timing.RefreshSpeed(vehicle.First().Speed);
	}

	/// <summary>
	/// Make single step.
	/// </summary>
	public void SingleStep()
	{
	}

	public override async Task Start()
	{
		cancelSource = new();
		var tk = cancelSource.Token;

		current = Task.Factory.StartNew(() =>
		{
			while (true)
			{
				int baseDelay = 25;
				int lastTime = 0;

				do
				{
					if (tk.IsCancellationRequested)
						break;

					// Sleeps in 25 ms slices so cancellation is noticed quickly; with MoveRate 60
					// the slices are 25, 25 and 10 ms, because lastTime reaches 50 and the last
					// slice is trimmed to 60 - 50.
					int thisDelay = (lastTime + baseDelay) > timing.MoveRate ? timing.MoveRate - lastTime : baseDelay;

					thisDelay = (int)(thisDelay / TimeScale);

					Task.Delay(thisDelay).Wait();

					lastTime += baseDelay;
				}
				while (lastTime <= timing.MoveRate);

				if (tk.IsCancellationRequested)
					return;

				if (timing.Speed?.IsMoving == true)
				{
					vehicle.Move(timing.MoveDistance);

					try
					{
						calculator.Calculate();
					}					
					catch (Exception e)
					{
						// Returning ends the loop task, so the vehicle stops moving until the
						// runner is started again.
						MessageBox.Show("Error occured. Manual runner is stopped.");
						MyLog.MyTraceSource.Error("Manual runner error. It is stoped." + e?.ToString());

						return;
					}

					drawManager.Draw(vehicle, DrawParts.All);
				}
				else if (steerChanged)
				{
					// The flag is cleared only here, so a steering change made while moving is
					// still redrawn once the vehicle stops.
					steerChanged = false;						
					drawManager.Draw(vehicle, DrawParts.Wheels);
				}
			}
		});

		await current;
	}

	public override void Dispose()
	{
		
	}

	public override void Stop()
	{
		var first = vehicle?.First();
		if (first != null)
			first.SpeedChanged -= V_SpeedChanged;

		cancelSource.Cancel();
		current?.Wait();
	}
}
