using MyUtilities.Geometry;
using System.Collections.Generic;

namespace Autotrack.Models.VehicleModels
{
    public class RectangleGeometry : Geometry
    {
        public RectangleGeometry() : base()
        {
        }

        /// <summary>
        /// Gets points for this contour of the vehicle.
        /// </summary>
        public override IEnumerable<MyUtilities.Geometry.Point2d> GetPoints(VehicleBuilders.Side side)
        {
            // Points are local: origin at the front connection point, +Y forward, no rotation or
            // translation applied.
            List<Point2d> points = new List<Point2d>();

            var xAxis = Vector2d.YAxis; // Forward (to front of vehicle)
            var zeroPoint = new Point2d(0, 0);
            Point2d currentPoint;

            // Generate Square that is the sizes of the MaxWidth to
            //      front + wheelbase + rear.
            // This is used in the core drawing of the vehicle. Any rectangular swept path that we define will then clip this square.
            // First lets get the X,Y vectors where +y is forward and +x is right.

            // The width of the vehicle.
            double width = vehicle.Dimensions.MaxWidth;

            switch (side)
            {
                case VehicleBuilders.Side.Left:
                    var normal = xAxis.Rotate(90);
                    // Example: FrontLength 1, WheelBase 5, RearLength 2, width 2.5 gives (-1.25,
                    // 1) then (-1.25, -7).
                    currentPoint = zeroPoint.Add(xAxis * vehicle.Dimensions.FrontLength).Add(normal * width / 2);
                    points.Add(currentPoint);
                    currentPoint = currentPoint.Add(xAxis * -(vehicle.Dimensions.FrontLength + vehicle.Dimensions.WheelBase + vehicle.Dimensions.RearLength));
                    points.Add(currentPoint);
                    break;
                case VehicleBuilders.Side.Right:
                    var perpendicular = xAxis.Rotate(-90);
                    currentPoint = zeroPoint.Add(xAxis * vehicle.Dimensions.FrontLength).Add(perpendicular * width / 2);
                    points.Add(currentPoint);
                    currentPoint = currentPoint.Add(xAxis * -(vehicle.Dimensions.FrontLength + vehicle.Dimensions.WheelBase + vehicle.Dimensions.RearLength));
                    points.Add(currentPoint);
                    break;
            }

            return points; // These points are in relation to vehicle at pos 0,0, but points axis will neither change nor translate.
        }

        /// <summary>
        /// Every rectangle compares equal regardless of the vehicle it belongs to; the hash is
        /// constant to match.
        /// </summary>
        public override bool Equals(object obj)
        {
            // Rectangle geometry is the same for all vehicles.
            return obj is RectangleGeometry;
        }

        public override int GetHashCode()
        {
            return 0;
        }
    }
}
