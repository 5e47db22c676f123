/*
 * Extends IBuilder for vehicles: a name, description and front axle count, an editable list of
 * rear axle types, and a geometry that can be read or assigned. It also creates the vehicle's
 * drawer, its starting position from dimensions, direction and point, and the vehicle itself from
 * geometry and that position, and reports wheel offset vectors per axle index and side.
 */
using Autotrack.Models.Standards;
using Autotrack.Models.VehicleBuilders.Builders;
using Autotrack.Models.VehicleModels;
using MyUtilities.Geometry;
using Autotrack.Models.Drawing.VehicleDrawers;
using MyUtilities.Geometry;

namespace Autotrack.Models.VehicleBuilders;

public interface IVehicleBuilder : IBuilder
{
    string Name { get; }
    string Description { get; }
    int FrontAxlesCount { get; }

    IReadOnlyList<RearAxleType> RearAxles { get; }
    void AddRearAxle(RearAxleType at);
    void SetRearAxles(params RearAxleType[] ats);
    void ClearRearAxles();

    VehicleDrawer CreateDrawer(Vehicle v, bool drawRearAttach = false, Vehicle? frontVehicle = null);
    Geometry GetGeometry();

    void AssignGeometry(Geometry g);

    CurrentPosition CreatePosition(Dimensions dimensions, Vector2d initialDirection, Point2d initialPosition);
    Vehicle CreateVehicle(Geometry gm, CurrentPosition position);

    Vector2d GetFrontWheelPosition(int axleIndex, Side side);
    Vector2d GetRearWheelPosition(int axleIndex, Side side);
};
