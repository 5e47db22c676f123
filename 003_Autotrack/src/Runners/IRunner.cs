using Autotrack.Runners.MouseFollowRunners;
using MyUtilities.Geometry;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Autotrack.Runners;

/// <summary>
/// Common contract for the mouse, drive and path movement runners.
/// </summary>
public interface IRunner
{
    /// <summary>
    /// Starts the runner.
    /// </summary>
    /// <returns>Return a task that completes when the runner stops.</returns>
    Task Start();

    /// <summary>
    /// Stops the runner.
    /// </summary>
    void Stop();

    /// <summary>
    /// Gets the speed data of the runner if it's available.
    /// </summary>
    RunnerSpeedData SpeedData { get; }
}
