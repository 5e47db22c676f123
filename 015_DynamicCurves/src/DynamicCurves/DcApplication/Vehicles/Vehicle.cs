/*
 * Abstract contract for vehicles: a pose held as a 2D matrix, a steering angle, state snapshots,
 * stepwise motion, drawing, deletion and cloning.
 */
using DynamicCurves.DcApplication.Data;
using Teigha.Geometry;

namespace DynamicCurves.DcApplication.Vehicles;

#region AbstractVehicle

public abstract class Vehicle
{
    public abstract double TurnAngleStep { get; set; }
    public abstract double MaxTurnAngle { get; set; }
    public abstract bool HasTrailer { get; }
    public abstract Matrix2d VehiclePosition { get; set; }

    public abstract void SetVehicleAngle(double angle);
    public abstract void SetVehicleState(VehicleState state);
    public abstract VehicleState GetVehicleState();
    public abstract Trailer GetVehicleTrailer();
    public abstract void Update(double movementStep);
    /// <summary>
    /// Returns the turning centre in local coordinates for a steering angle, and gives its radius
    /// through r.
    /// </summary>
    public abstract Point2d GetVehicleRotationCenter(double angle, out double r);
    public abstract void Draw();
    public abstract void Delete();
    public abstract Vehicle Clone();
}

#endregion
