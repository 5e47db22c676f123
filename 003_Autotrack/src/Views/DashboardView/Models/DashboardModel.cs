/*
 * View model for the dashboard that exposes the vehicle, trace points, runner choice, track offset
 * and history position. Every setter raises PropertyChanged, even when the value is unchanged.
 * Steering changes of the vehicle are forwarded to the UI thread as a change of CurrentSteerAngle.
 */
using Autotrack.Models;
using Autotrack.Models.VehicleModels;
using Autotrack.Runners;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Autotrack.Views.DashboardView.Models;

public class DashboardModel: INotifyPropertyChanged
{
	SupportedRunners _SelectedRunner;
	int historySteps;
	int historyIndex;
	ThreadManager thread;
	IEnumerable<SingleTracePoint>? tracePoints;
	double trackOffset;

	public event PropertyChangedEventHandler? PropertyChanged;

	public IEnumerable<SingleTracePoint>? TracePoints
	{
		get => tracePoints;
		set
		{
			tracePoints = value;

			OnPropertyChanged(nameof(TracePoints));
			// TracePointsCount is computed from the sequence, so it must be announced along with
			// it.
			OnPropertyChanged(nameof(TracePointsCount));
		}
	}

	/// <summary>
	/// Enumerates the sequence on every read; null gives 0.
	/// </summary>
	public int TracePointsCount => tracePoints?.Count() ?? 0;

	public ComplexVehicle Vehicle { get; }
	public VehicleStatesRunner StatesRunner { get; private set; }

	public SupportedRunners SelectedRunner
	{
		get => _SelectedRunner;
		set
		{
			_SelectedRunner = value;

			OnPropertyChanged(nameof(SelectedRunner));
		}
	}

	public double TrackOffset
	{
		get => trackOffset;
		set
		{
			trackOffset = value;

			OnPropertyChanged(nameof(TrackOffset));
		}
	}

	public GlobalSettings Settings { get; } = myPlugin.DI.Get<GlobalSettings>();

	public double CurrentSteerAngle => Vehicle.FrontVehicle.SteerAngleDeg;

	public int HistorySteps
	{
		get => historySteps;
		set
		{
			historySteps = value;

			OnPropertyChanged(nameof(HistorySteps));
		}
	}

	public int CurrentHistoryIndex
	{
		get => historyIndex;
		set
		{
			historyIndex = value;

			OnPropertyChanged(nameof(CurrentHistoryIndex));
		}
	}

	public DashboardModel(ComplexVehicle vehicle)
	{
		Vehicle = vehicle;
		thread = myPlugin.DI.Get<ThreadManager>();

		// Raised through ThreadManager.RunOnUiThread, so bound controls are updated on the UI
		// thread whatever thread changes the steering.
		vehicle.SteerChanged += () => thread.RunOnUiThread(() => OnPropertyChanged(nameof(CurrentSteerAngle)));

		StatesRunner = new(vehicle);
	}

	private void OnPropertyChanged([CallerMemberName] string? name = null)
	{
		PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
	}
}
