/*
 * Base for calculators that place the next shaft of a run; subclasses implement
 * CalculateNextShaft. The protected helpers supply the shared geometry: a descending 3D pipe
 * vector from a plan vector and slope, the pipe direction with a minimum shaft spacing, and the
 * pipe ends on the shaft rims.
 */
using CadPlugin.KHNeu.Models.TerrainHeights;
using CadPlugin.KHNeu.Views.UserControls.PipeModels;
using CadPlugin.KHNeu.Views.UserControls.ShaftModels;
using Microsoft.Win32;
using MyLog;
using MyUtilities.Geometry;
using SharedUtilities;

namespace CadPlugin.KHNeu.Models
{
    public abstract class SewageCalculator
    {
        public abstract void CalculateNextShaft(ITerrainHeight terrainCalculator, DataHistory mgr, ShaftModel shaft1, PipeModel pipe, ShaftModel shaft2, Point3d nextPoint);

        /// <summary>
        /// Z is negative, so the vector points downhill: a plan length of 10 with slope 0.02 gives
        /// (x, y, -0.2).
        /// </summary>
        protected Vector3d GetVectorWithSlope(Vector2d xyVector, double slope)
        {
            double totalLen = xyVector.Length;
            double oppositeLen = totalLen * slope;
            var v = new Vector3d(xyVector.X, xyVector.Y, -oppositeLen);
            return v;
        }

        /// <summary>
        /// Minimum spacing is radius1 + 0.1 + radius2, e.g. 0.5 + 0.1 + 0.5 = 1.1. A closer
        /// nextPoint is moved along the same direction to exactly that distance from smp1, keeping
        /// its Z, and the method returns true.
        /// </summary>
        protected bool SetPipeDirectionAndCheckDistance(Point2d smp1, double shaft1Radius, double shaft2Radius, out Vector2d pipeVectorUnit, ref Point3d nextPoint)
        {
            double wallThickness = 0.1;
            double minDistance = shaft1Radius + wallThickness + shaft2Radius;
            bool wasAdjusted = false;

            // Get vector
            var v = smp1.GetVectorTo(nextPoint.GetAs2d());
            pipeVectorUnit = v.GetUnitVector();

            if (v.Length < minDistance)
            {
                // A near-zero vector has no usable direction, so the +X axis is used instead.
                if (v.Length < 1e-5)
                {
                    v = new Vector2d(1d, 0d);
                }
                pipeVectorUnit = v.GetUnitVector();
                v = pipeVectorUnit * minDistance;
                nextPoint = smp1.Add(v).GetWithHeight(nextPoint.Z);
                wasAdjusted = true;
            }

            return wasAdjusted;
        }

        /// <summary>
        /// pipe1 sits on shaft 1's rim facing shaft 2; pipe2 sits on shaft 2's rim, reached by
        /// stepping back along the negated direction.
        /// </summary>
        protected void SetPipePoints(Point2d smp1, Point2d smp2, double shaft1Radius, double shaft2Radius, Vector2d pipeDirectionUnit, out Point2d pipe1, out Point2d pipe2)
        {
            //setting point on shaft radius
            pipe1 = smp1.Add(pipeDirectionUnit * shaft1Radius);
            pipe2 = smp2.Add(pipeDirectionUnit * -shaft2Radius);
        }
    }
}
