using MyUtilities.Helpers;
using System;
using Teigha.Geometry;

namespace Autotrack.Models.PathTracking.NextPathPoints
{
    /// <summary>
    /// Calculating next point based on the starting and ending point
    /// </summary>
    public class PointCalculator : INextPathPoint, IDisposable
    {
        /// <summary>
        /// Ending point of calculation position.
        /// </summary>
        public Point2d EndPoint { get; private set; }

        /// <summary>
        /// Starting point of calculation position.
        /// </summary>
        public Point2d StartPoint { get; private set; }

        /// <summary>
        /// Init variables 
        /// </summary>
        public PointCalculator()
        { }

        /// <summary>
        /// Set the calculator point
        /// </summary>
        /// <param name="start"> calculation start point</param>
        /// <param name="end"> calculation end point</param>
        public PointCalculator SetPoints(Point2d start, Point2d end)
        {
            // Both points stay fixed until SetPoints is called again, and the calculator returns
            // itself so calls can be chained.
            StartPoint = start;
            EndPoint = end;
            return this;
        }

        /// <summary>
        /// Get Next position based on current position
        /// </summary>
        /// <param name="current">Current Position of the vehicle</param>
        /// <param name="next">Next position of waypoint</param>
        /// <returns></returns>
        public bool GetNextPoint(Point2d current, ref Point2d next)
        {
            var mainDirection = StartPoint.GetVectorTo(EndPoint);
            var currentPath = StartPoint.GetVectorTo(current);
            // Progress is measured as straight distance from the start, not as distance along the
            // line. Once the vehicle is as far from the start as the end point is, the path counts
            // as finished, even if it moved off to the side.
            if (mainDirection.Length <= currentPath.Length) return false;

            // The waypoint is always the end point itself, so the vehicle steers straight at it.
            next = EndPoint;
            return true;
        }

        /// <summary>
        /// Dispose the class
        /// </summary>
        public void Dispose()
        { }
    }
}
