/*
 * Records one step of a vehicle along its path: placement matrix, body outline points, angle,
 * distance moved, and a slot for the towed trailer's state.
 */
using System.Collections.Generic;

using Teigha.Geometry;

namespace DynamicCurves.DcApplication.Data
{
    public class VehicleState
    {
        public Matrix2d Position { get; set; }
        public List<Point3d> BodyPolygon { get; set; }

        public double Angle { get; set; }
        public double DistanceMoved { get; set; }

        public VehicleState? TrailerState { get; set; }
    }
}
