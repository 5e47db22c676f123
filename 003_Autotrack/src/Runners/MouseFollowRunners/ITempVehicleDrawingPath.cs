/*
 * Temporary path contract: PrepareMove, per-step updates to a complex vehicle, and an outline
 * flag.
 */
namespace Autotrack.Runners.MouseFollowRunners;

public interface ITempVehicleDrawingPath
{
    bool DrawOutline { get; }
    void PerformStep(double step, Models.VehicleModels.ComplexVehicle temp);
    void PrepareMove();
}
