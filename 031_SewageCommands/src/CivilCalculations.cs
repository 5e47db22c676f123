using MyUtilities;
using System;
using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Colors;
using Teigha.Geometry;


namespace SewageCommands
{
    /// <summary>
    /// Provides methods for civil engineering calculations, including slope and angle computations.
    /// </summary>
    /// <remarks>The CivilCalculations class contains static utility methods for performing common civil
    /// engineering geometry calculations, such as determining the slope between two elevation points and measuring
    /// angles between vectors. These methods are useful for designing and analyzing pipe networks, terrain modeling, and
    /// other civil engineering applications. All methods are thread-safe and can be called without instantiating the
    /// class.</remarks>
    public static class CivilCalculations 
    {
        /// <summary>
        /// Calculates the slope between two points defined by their horizontal coordinates and elevations.
        /// </summary>
        /// <param name="lenght">The horizontal distance between the two points. Must be a non-zero value.</param>
        /// <param name="startHeight">The elevation of the first point.</param>
        /// <param name="endHeight">The elevation of the second point.</param>
        /// <returns>The slope, as a percentage, between the two points.</returns>
        public static double CalculateSlopeBetweenPoints(double lenght, double startHeight, double endHeight)
        {
            // A positive result means the end is higher than the start; for example, length 50,
            // heights 100.0 and 99.5 give -1 percent.
            double height = endHeight - startHeight;
            // A length of zero gives infinity or NaN and never throws.
            double slope = height / lenght * 100;
            return slope;
        }

        /// <summary>
        /// Calculates the angle in degrees between two 3D vectors.
        /// </summary>
        /// <remarks>The returned angle accounts for the direction of rotation based on the cross product
        /// of the vectors, producing a signed angle between 0 and 360 degrees.</remarks>
        /// <param name="v1">The first vector used in the angle calculation. Cannot be a zero vector.</param>
        /// <param name="v2">The second vector used in the angle calculation. Cannot be a zero vector.</param>
        /// <returns>The angle, in degrees, between the two vectors, ranging from 0 to 360. Returns 0 if the vectors point
        /// in the same direction.</returns>
        public static double GetAngleDeg(Vector3d v1, Vector3d v2)
        {
            var v1xy = v1.To2d();
            var v2xy = v2.To2d();
            // GetAngleTo returns the unsigned angle in the range 0 to pi; the cross product below
            // gives it a direction.
            double rad = v1xy.GetAngleTo(v2xy);
            double deg = rad * 180.0 / Math.PI;

            // Determine orientation using cross product (Z-component)
            var cross = v1.GetWithZ(0).CrossProduct(v2.GetWithZ(0));
            // A counter-clockwise turn from v1 to v2 is negated, so angles are measured clockwise;
            // for example, v1 (1,0) and v2 (0,1) give 270 degrees.
            if (cross.Z > 0)
                deg = -deg;

            if (deg < 0)
                deg += 360;

            return deg;
        }

        /// <summary>
        /// Calculates the angle in degrees between two pipe positions, relative to a specified shaft center.
        /// </summary>
        /// <param name="shaftCenter">The reference point representing the center of the shaft. Used as the origin for angle calculation.</param>
        /// <param name="pipeOut">The position of the outgoing pipe, specified as a 3D point.</param>
        /// <param name="pipeIn">The position of the incoming pipe, specified as a 3D point.</param>
        /// <returns>The angle, in degrees, between the outgoing and incoming pipe positions as measured from the shaft center.</returns>
        public static double PipeOutToInAngleDeg(Point3d shaftCenter, Point3d pipeOut, Point3d pipeIn)
        {
            var v1 = shaftCenter.GetVectorTo(pipeOut);
            var v2 = shaftCenter.GetVectorTo(pipeIn);
            // Both vectors start at the shaft centre, so the result is the clockwise angle from
            // the outgoing pipe to the incoming pipe.
            return GetAngleDeg(v1, v2);
        }



    }
}
