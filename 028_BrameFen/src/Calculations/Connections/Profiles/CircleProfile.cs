/*
 * Finds a point on a circle of a given diameter around a center, in the plane of two axis vectors,
 * at an angle turning from AxisHorizontal toward AxisVertical.
 */
using MyUtilities.Geometry;
using System;

namespace BrameFen.Calculations.Connections.Profiles
{
    public struct CircleProfileParameters
    {
        public Vector3d AxisHorizontal { get; set; }
        public Vector3d AxisVertical { get; set; }
        public Point3d Center { get; set; }
        public double AngleDeg { get; set; }
        public double Diameter { get; set; }
    }
    public class CircleProfile
    {
        /// <summary>
        /// The combined direction is normalised, so the point lies at radius distance; for example
        /// angle 90 and diameter 0.4 give Center plus 0.2 along AxisVertical.
        /// </summary>
        public static Point3d GetPoint(CircleProfileParameters parameters)
        {
            Point3d result;
            var angleRad = MyUtilities.Helpers.Calculations.DegreesToRadians(parameters.AngleDeg);
            var sin = Math.Sin(angleRad);
            var cos = Math.Cos(angleRad);

            var v1 = parameters.AxisHorizontal.GetUnitVector().Multiply(cos);
            var v2 = parameters.AxisVertical.GetUnitVector().Multiply(sin);

            Vector3d v3 = v1.Add(v2);
            Vector3d v4 = v3.GetUnitVector();
            result = parameters.Center.Add(v4.Multiply(parameters.Diameter / 2));
            return result;
        }
    }
}
