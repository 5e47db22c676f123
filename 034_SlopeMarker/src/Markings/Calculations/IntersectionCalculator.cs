using Teigha.DatabaseServices;
using Teigha.Geometry;


using SlopeMarker.Markings.Extensions;
using SlopeMarker.Markings.Models;
using SlopeMarker.Markings.Models.Calculations;
using SlopeMarker.Markings.Models.Core;

using System.Linq;

namespace SlopeMarker.Markings.Calculations
{
    /// <summary>
    /// Calculates the distance of the intersection points of the 
    /// geometric path and the geometric line.
    /// </summary>
    internal class IntersectionCalculator : IDisposable
    {
        /// <summary>
        /// The source and target edges are fixed at construction; changing the side needs a new
        /// calculator.
        /// </summary>
        private readonly PathSection section;
        private readonly PathSectionSide fromSide;
        private readonly IPlSection plFrom;
        private readonly IPlSection plTo;

        /// <summary>
        /// The temporary line is created through this wrapper and must be erased in Dispose, or it
        /// stays in the drawing.
        /// </summary>
        private TransactionWrapper tw;
        private Line tempLine;
        private readonly IPointSideCheckManager sideManager;

        /// <summary>
        /// Slope distance of the previous accepted point on the opposite edge; it stays zero here,
        /// so the behind check compares against zero.
        /// </summary>
        private double lastDistanceOther;

        /// <summary>
        /// Reused for every call so each intersection query does not allocate; it is cleared before
        /// each use.
        /// </summary>
        private Point3dCollection tempCollection = new();
        /// <summary>
        /// XY plane through the origin; intersections are found in plan view, ignoring elevation.
        /// </summary>
        private Plane intersectionPlane = new Plane(new(), Vector3d.ZAxis);

        /// <param name="tw"> The transaction wrapper. </param>
        /// <param name="section"> The section to calculate the point distance in. </param>
        /// <param name="fromSide">The side from which we want the calculating.</param>
        public IntersectionCalculator(TransactionWrapper tw, PathSection section, PathSectionSide fromSide)
        {
            this.section = section;
            this.fromSide = fromSide;

            this.tw = tw;
            // One line entity is reused for every query instead of creating one per point.
            tempLine = tw.CreateEntity<Line>();
            sideManager = new PointSideManager(section, fromSide);

            var (source, other) = section.GetPlSectionPair(fromSide);
            plFrom = source;
            plTo = other;
        }

        /// <summary>
        /// Dispose the <see cref="tempCollection"/> and erase the <see cref="tempLine"/> to release resources.
        /// </summary>
        public void Dispose()
        {
            // The collection is nulled after disposal, so any call after Dispose fails.
            tempCollection.Dispose();
            tempLine.Erase();
            tempCollection = null;
            tempLine = null;
        }

        /// <summary>
        /// Find the intersection of the geometric path
        /// and the geometric line.
        /// </summary>
        /// <param name="sourceDistance">The current distance of the source path.</param>
        public LinePointResult GetIntersection(double sourceDistance)
        {
            // Step used both as the end margin and to sample the edge direction; e.g. at distance
            // 10 the direction comes from points at 10 and 10.01.
            const double tol = 0.01;

            Point3d sourcePoint = plFrom.GetSlopePointAtDistance(sourceDistance);

            var result = new LinePointResult()
            {
                SourcePoint = new (sourcePoint, sourceDistance),
            };

            // Closer than the step to the end there is no second point to sample the direction
            // from, so the point is rejected.
            if (sourceDistance + tol > plFrom.TotalDistance)
            {
                result.IsPointFound = false;
                result.SourcePoint.Messages.Add("Distance passed.");
                return result;
            }

            Point3d sourcePointTest = plFrom.GetSlopePointAtDistance(sourceDistance + tol);

            // Calculate the point 90 degree from the source point
            // This is used to create a perpendicular line from the source point
            var v1 = sourcePoint.GetVectorTo(sourcePointTest).To2d().GetNormal();
            // Rotating the unit direction by 90 degrees gives a perpendicular of length 1; the
            // extended intersection makes the length irrelevant.
            var v = CADGraphicsConverter.FromCADVector(v1);
            var normal = v.Rotate(90);

            // Create a line from the source point in 90 degree to the other path
            tempLine.StartPoint = sourcePoint;
            tempLine.EndPoint = sourcePoint.Add(CADGraphicsConverter.ToCADVector(normal.GetAs3d()));
            

            tempCollection.Clear();

            // ExtendArgument treats the one-unit line as infinite, so it can reach the opposite
            // edge at any distance.
            plTo.IntersectWith(tempLine, intersectionPlane, tempCollection, Intersect.ExtendArgument);

            // Sorted nearest first so the loop below can take the first valid hit.
            List<Point3d> collectionByX = tempCollection.Cast<Point3d>()
                .OrderBy(x => x.DistanceTo(sourcePoint)).ToList();

            // Filter points on either side of the path
            collectionByX = sideManager.GetValidPoints(sourceDistance, collectionByX);

            tempCollection.Clear();

            // Intersecting with the source edge itself finds where the perpendicular crosses back
            // over it on a curved slope.
            plFrom.IntersectWith(tempLine, intersectionPlane, tempCollection, Intersect.ExtendArgument);

            // Hits within 0.01 of the source point are the source point itself and are dropped.
            List<Point3d> collectionBySlope = tempCollection.Cast<Point3d>()
                .Where(x => x.DistanceTo(sourcePoint) > 0.01)
                .OrderBy(x => x.DistanceTo(sourcePoint)).ToList();

            // Filter points on either side of the path
            collectionBySlope = sideManager.GetValidPoints(sourceDistance, collectionBySlope);

            // The nearest self-crossing caps how far a match may be; with none, every opposite hit
            // is allowed.
            double allowedX = collectionBySlope.Any() ? 
                collectionBySlope.First().DistanceTo(sourcePoint) : double.MaxValue;

            for (int i = 0; i < collectionByX.Count; i++)
            {
                Point3d pointOther = collectionByX[i];

                double distanceFromSource = CADGraphicsConverter.FromCADPoint(pointOther).GetDistanceTo(sourcePoint);

                // The list is sorted, so once one hit is past the cap every later hit is too.
                if (distanceFromSource > allowedX)
                {
                    for (int dIndex = i; dIndex < collectionByX.Count; dIndex++)
                    {
                        // We iterate in order from the closes to the furthest
                        // if the closest falls outside of the allowed X (because of
                        // the curvature of the slope), that means all of the others too,
                        // hence the loop above

                        // Add all invalid intersection points
                        Point3d invalidPoint = collectionByX[dIndex];

                        double invalidDistFromSource = CADGraphicsConverter.FromCADPoint(invalidPoint).GetDistanceTo(sourcePoint);

                        result.IgnoredIntersectionPoints.Add(new CalculationPoint(invalidPoint, invalidDistFromSource)
                            .AddMessage($"Limit distance of {allowedX:0.000} passed by distance {invalidDistFromSource:0.00}"));
                    }

                    // Only the first hit within the cap is used; farther ones are neither accepted
                    // nor recorded.
                    break;
                }

                double distanceOther = plTo.GetSlopeDistanceAtPoint(pointOther);

                var ip = new CalculationPoint(pointOther, distanceOther);

                // A point behind the previous one is still accepted, only flagged with a message.
                if (distanceOther < lastDistanceOther)
                {
                    ip.AddMessage("Current IP is behind previous IP");
                }

                result.IntersectionPoint = ip;
                result.IsPointFound = true;
                break;
            }

            return result;
        }
    }
}
