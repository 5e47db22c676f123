/*
 * Lets the user move the vehicle by picking points. For each pick, a background task redraws a
 * temporary vehicle at the cursor while Editor.GetPoint waits, and then the real vehicle is moved
 * to the chosen point. CursorMoved stores the latest cursor position and signals the task through
 * a one-slot semaphore; the task and the cursor handler share currentPoint and drawSet. Object
 * snap and vehicle position tracking are switched off only for each prompt and restored
 * afterwards, and the loop ends when the prompt does not return OK or the runner is cancelled.
 */
using Autotrack.Models;
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using CadPlugin.Common;
using CadPlugin.Common.CAD;
using System.Diagnostics;
using Teigha.Geometry;

namespace Autotrack.Runners;

/// <summary>
/// Runner that allows you to move the vehicle by chosing a new position for the reference point.
/// </summary>
public class MouseFollowRunner: RunnerBase
{
	public static void WriteLine(string text, int indent = 0)
	{
	}

	MouseFollower follower { get; }

	public MouseFollowRunner(Document document, MouseFollower follower) : base(document, follower.Vehicle, true)
	{
		this.follower = follower;
	}

	PointMonitor pointTracker;
	Point2d currentPoint;

	CancellationTokenSource tempMovingSource;
	bool drawSet = false;
	SemaphoreSlim semaphore = new(0, 1);

	public override async Task Start()
	{
		cancelSource = new();

		try
		{
			WriteLine("Mouse follow start");

			pointTracker = PointMonitor.Start(document.Editor);

			var settings = myPlugin.DI.Get<GlobalSettings>();

			while (true)
			{
				if (cancelSource.IsCancellationRequested)
					break;

				// Select the new position.
				PromptPointOptions opts = new("Nächsten Punkt wählen");

				tempMovingSource = new();

				var t = Task.Factory.StartNew(() =>
				{
					WriteLine("Runner task start", 1);

					while (true)
					{
						if (tempMovingSource.Token.IsCancellationRequested)
							break;

						// Returns on a signal or after 50 ms, so the token is polled at least that
						// often even when the cursor does not move.
						semaphore.Wait(50);

						WriteLine("New position", 1);

						if (tempMovingSource.Token.IsCancellationRequested)
							break;

						if (drawSet)
						{
							drawSet = false;

							try
							{
								follower.MoveTempToMousePosition(currentPoint);
							}							
							catch (Exception e)
							{
								MyLog.MyTraceSource.Warning("Exception: " + e.Message);
								throw;
							}
						}
					}

					WriteLine("Runner task finished", 1);
				}, tempMovingSource.Token);

				pointTracker.CursorMoved += PointTracker_CursorMoved;

				// Turn off the osnap and set control variable, since the tracking vehicle will not be used!
				var old = settings.TrackVehiclePosition;
				settings.TrackVehiclePosition = false;

				SystemVariables.SaveCurrentOsnap();
				SystemVariables.SetOsnap(Osnap.None);

				// Let the user input the new position.
				var res = document.Editor.GetPoint(opts);

				// Stops the preview task before the real move, so it no longer draws the temporary
				// vehicle.
				tempMovingSource.Cancel();

				SystemVariables.ApplySavedOsnap();
				settings.TrackVehiclePosition = old;

				WriteLine("Point selected...");

				// Wait the task to finish.
				try
				{
					// Rethrows what the preview task threw; if the token was cancelled before the
					// task began, this throws TaskCanceledException.
					await t;
					tempMovingSource = null;
				}				
				catch (AggregateException ae)
				{
					ae.Handle(x =>
					{
						MyLog.MyTraceSource.Warning("Exception Temp drawer: " + x.Message);
						Debug.WriteLine("Exception temp drawer: " + x.Message);
						return true;
					});
				}
				catch (TaskCanceledException)
				{
					Debug.WriteLine("Task canceled.");
				}
				catch (Exception e)
				{
					Debug.WriteLine("Unexpected exception on MouseFollower!\n" + e.Message);
				}

				follower.Clear();
				pointTracker.CursorMoved -= PointTracker_CursorMoved;

				// Move the vehicle to the new position.
				if (res.Status == PromptStatus.OK)
				{
					await follower.MoveSourceVehicleToPosition(res.Value.To2d(), SpeedData, cancelSource.Token);
				}
				else break;
			}
		}
		finally
		{
			WriteLine("Mouse finished.");
			pointTracker.CursorMoved -= PointTracker_CursorMoved;
			pointTracker.Dispose();
			pointTracker = null;
		}
	}

	public override void Stop()
	{
		tempMovingSource?.Cancel();
		cancelSource?.Cancel();
	}

	private void PointTracker_CursorMoved(Point3d obj)
	{
		Point2d point = pointTracker.CurrentPoint.To2d();

		// Minimal update of the location.
		double x = point.X - currentPoint.X,
			y = point.Y - currentPoint.Y;

		// Ignores moves shorter than about 0.032 units (squared length under 0.001); for example,
		// a shift of 0.02 in both X and Y gives 0.0008 and is dropped.
		if (x*x + y*y < 0.001)
			return;

		currentPoint = point;

		drawSet = true;

		follower.PositionUpdated();

		// The semaphore holds at most one count, so it is released only when empty; several moves
		// between waits collapse into one redraw.
		if (semaphore.CurrentCount == 0)
			semaphore.Release();
	}

	public override void Dispose()
	{
		tempMovingSource?.Cancel();
		follower.Dispose();
		semaphore.Dispose();
		semaphore = null;
	}
}
