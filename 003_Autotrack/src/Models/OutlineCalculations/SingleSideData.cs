/*
 * Collects the outline points on one side of a single or composite vehicle, one entry per unit, as
 * position sources. It also offers two geometric tests for building an outer path. One checks
 * whether a point lies behind the vehicle relative to the side normal. The other checks which of
 * two crossing polylines lies further out at their first intersection. SetVehicleNormal must run
 * before IsPointBehindVehicle, which measures against VehicleNormal. ProcessedPoints and
 * LastTestPoints are working lists cleared by Restart.
 */
using Autotrack.Models.VehicleBuilders;
using Autotrack.Models.VehicleModels;
using MyUtilities.Geometry;
using Teigha.Geometry;
using Point2d = Teigha.Geometry.Point2d;
using Vector2d = Teigha.Geometry.Vector2d;
using Drawings = Teigha.DatabaseServices;
using Autotrack.Exceptions;

namespace Autotrack.Models.OutlineCalculations
{
    public class SingleSideData
    {
        public Autotrack.Models.VehicleBuilders.Side Side { get; }
        public Vector2d VehicleNormal { get; private set; }
        public List<Point2d> ProcessedPoints = new List<Point2d>();
        public List<Point2d> LastTestPoints { get; set; } = new List<Point2d>();
        public List<SingleVehicleData> Data { get; } = new List<SingleVehicleData>();

        /// <param name="side">Side of vehicle</param>
        /// <param name="vehicle">Complex vehicle</param>
        public SingleSideData(Side side, ComplexVehicle vehicle)
        {
            // Save side value
            Side = side;
            // For each single vehicle in complex
            for (int i = 0; i < vehicle.Count; i++)
            {
                // A connection trailer takes the previous unit's MaxWidth while its side points
                // are read, so it reads index i - 1 and must follow another unit. The original
                // width is restored right after.
                Vehicle v = vehicle[i];
                // Not to limit side points from trailer
                double maxWidth = v.Dimensions.MaxWidth;
                if (v is Autotrack.Models.Vehicles.ConnectionTrailer)
                    v.Dimensions.MaxWidth = vehicle[i - 1].Dimensions.MaxWidth;

                // Get side points
                var keepPoints = v.Geometry.GetPoints(side).ToList();

                // Restore maxWidth
                v.Dimensions.MaxWidth = maxWidth;

                // Create data
                var tmp = keepPoints.Select(x => new CustomPositionSource(
                    CADGraphicsConverter.ToCADPoint(x).GetAsVector())).ToArray();

                // Add data
                Data.Add(new SingleVehicleData(tmp));
            }
        }
        // single vehicle
        public SingleSideData(Side side, Vehicle v)
        {
            // Single-vehicle form: one Data entry, with no width adjustment.
            Side = side;
            var keepPoints = v.Geometry.GetPoints(side).ToList();
            // Create data
            var tmp = keepPoints.Select(x => new CustomPositionSource(
                CADGraphicsConverter.ToCADPoint(x).GetAsVector())).ToArray();
            // Add data
            Data.Add(new SingleVehicleData(tmp));
        }

        /// <summary>
        /// Clears only the working point lists; Data and VehicleNormal are kept.
        /// </summary>
        public void Restart()
        {
            ProcessedPoints.Clear();
            LastTestPoints.Clear();
        }

        public void SetVehicleNormal(Vehicle v)
        {
            // Left uses the direction rotated by 90 degrees and Right by -90; any other Side
            // leaves VehicleNormal unchanged.
            switch (Side)
            {
                case Side.Left:
                    VehicleNormal = CADGraphicsConverter.ToCADVector(v.Position.Direction.Rotate(90)); break;
                case Side.Right:
                    VehicleNormal = CADGraphicsConverter.ToCADVector(v.Position.Direction.Rotate(-90)); break;
            }
        }

        /// <summary>
        /// Check if point is behind vehicle
        /// </summary>
        /// <param name="mostRearVehiclePoint">Most rear point of vehicle at that moment</param>
        /// <param name="testPoint">Test point</param>
        /// <returns>Returns true if is behind, otherwise false</returns>
        public bool IsPointBehindVehicle(Point2d mostRearVehiclePoint, Point2d testPoint)
        {
            var vector = mostRearVehiclePoint.GetVectorTo(testPoint);
            // A test point that coincides with the rear point throws, since the angle to a zero
            // vector is undefined.
            if (vector.Length < 1e-9)
                throw new NotSupportedException("Vector length is too small for calculation");
            double angle = CADGraphicsConverter.FromCADVector(VehicleNormal).GetAngleDeg(
                CADGraphicsConverter.FromCADVector(vector));

            // The 1 degree threshold is mirrored for the right side, so an angle of exactly 1
            // counts as behind on the left and exactly -1 on the right.
            bool behind = false;
            // The angle is measured from VehicleNormal to the rear-to-test vector; a Side other
            // than Left or Right always yields false.
            switch (Side)
            {
                case Side.Left:
                    behind = angle >= 1.0;
                    break;
                case Side.Right:
                    behind = angle <= -1.0;
                    break;
            }
            return behind;
        }

        /// <summary>
        /// Uses only the first intersection point, so intersectionPoints must hold at least one.
        /// Each polyline's parameter at that point is truncated to a vertex index.
        /// </summary>
        public bool IsSegmentPl1MoreOut(Drawings.Polyline pl1, Drawings.Polyline pl2, Point3dCollection intersectionPoints)
        {
            Func<double, bool> isInside =
                (angle) =>
                {
                    bool inside = false;
                    switch (Side)
                    {
                        case Side.Left:
                            inside = angle > 0;
                            break;
                        case Side.Right:
                            inside = angle < 0;
                            break;
                    }
                    return inside;
                };

            Func<double, bool> isOut = 
                (angle) =>
                {
                    bool outside = false;
                    switch (Side)
                    {
                        case Side.Left:
                            outside = angle > 0.0000000001;
                            break;
                        case Side.Right:
                            outside = angle < -0.0000000001;
                            break;
                    }
                    return outside;
                };

            bool isPl1More;
            // First test looks backward: vectors from the intersection to the vertex at or before
            // it on each polyline. On Left, pl1 is further out when the angle from vector1 to
            // vector2 is positive; on Right, when it is negative.
            var intersect = intersectionPoints[0];
            var tmp1 = pl1.GetParameterAtPoint(intersect);
            var tmp2 = pl2.GetParameterAtPoint(intersect);
            var vector1 = intersect.To2d().GetVectorTo(pl1.GetPoint2dAt((int)tmp1));
            var vector2 = intersect.To2d().GetVectorTo(pl2.GetPoint2dAt((int)tmp2));

            bool longtTest = false;
            // If the intersection lies on that vertex, the vector is zero and the previous vertex
            // is used instead. Example: parameter 2.0 uses vertex 1, while 2.4 uses vertex 2. At
            // vertex 0 there is nothing before it, so the forward test is forced.
            if (vector1.Length < 1e-10)
            {
                if ((int)tmp1 > 0)
                    vector1 = intersect.To2d().GetVectorTo(pl1.GetPoint2dAt((int)tmp1 - 1));
                else
                    longtTest = true;
            }
            if (vector2.Length < 1e-10)
            {
                if ((int)tmp2 > 0)
                    vector2 = intersect.To2d().GetVectorTo(pl2.GetPoint2dAt((int)tmp2 - 1));
                else
                    longtTest = true;
            }
            var angle = CADGraphicsConverter.FromCADVector(vector1).GetAngleDeg(
                CADGraphicsConverter.FromCADVector(vector2));
            
            isPl1More = isInside(angle);
            // Forward test runs when the backward test was impossible or the backward vectors are
            // parallel. It looks at the next parameter point, or one vertex further if that point
            // coincides with the intersection.
            if (longtTest || Math.Abs(angle) < 1e-10)
            {
                vector1 = intersect.To2d().GetVectorTo(pl1.GetPointAtParameter((int)tmp1 + 1).To2d());
                vector2 = intersect.To2d().GetVectorTo(pl2.GetPointAtParameter((int)tmp2 + 1).To2d());
                if (vector1.Length < 1e-10 && (int)tmp1 < (pl1.NumberOfVertices - 2))
                {
                    vector1 = intersect.To2d().GetVectorTo(pl1.GetPoint2dAt((int)tmp1 + 2));
                }
                if (vector2.Length < 1e-10 && (int)tmp2 < (pl2.NumberOfVertices - 2))
                {
                    vector2 = intersect.To2d().GetVectorTo(pl2.GetPoint2dAt((int)tmp2 + 2));
                }

                // If the backward test was impossible and the forward vectors are still
                // degenerate, the method throws. If only the forward test fails, the backward
                // result stands.
                bool vaildTest = (vector1.Length >= 1e-10 && vector2.Length >= 1e-10);
                if (longtTest && !vaildTest)
                {
                    throw new OuterPathCalculationException("Not possible to check vectors before and after intersection point!");
                }
                if (vaildTest)
                {
                    angle = CADGraphicsConverter.FromCADVector(vector1).GetAngleDeg(
                        CADGraphicsConverter.FromCADVector(vector2));
                    // The forward comparison uses a tolerance of 1e-10 degrees, so nearly parallel
                    // forward vectors give false on either side.
                    isPl1More = isOut(angle);
                }
            }
            return isPl1More;
        }
    }
}
