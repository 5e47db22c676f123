/*
 * Draws the trailer half of an articulated bus: chassis and wheels through the Trailer base, a
 * small circle at the trailer's front point, and two polylines forming the tunnel that joins the
 * front bus's rear to the trailer's front. The constructor measures once the angle and length from
 * each body's reference point to its corner on the tunnel side. RefreshTunnel reapplies these to
 * both vehicles' current positions and directions to get four tunnel corners. Each tunnel side is
 * a zigzag of outer and inner points, straight when the two end edges are parallel and fanned
 * around their intersection otherwise. The front bus must already be positioned when this Draw
 * runs.
 */
using Autotrack.Models.VehicleBuilders;
using Bricscad.ApplicationServices;
using MyUtilities.Geometry;
using MyUtilities.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Point2d = Teigha.Geometry.Point2d;
using Vector2d = Teigha.Geometry.Vector2d;
using MyUtilities.MyMath;

namespace Autotrack.Models.Drawing.VehicleDrawers.Trailers
{
    public class BusTrailerDrawer : Trailer
    {
        private ObjectId leftConnection, rightConnection, connectionCircle;
        private Vehicle frontBus;
        private int numberOfPointsInTunnel = 6; // includes the end points

        private double frontAngle = 0;
        private double frontLength = 0;

        private double trailerAngle = 0;
        private double trailerLength = 0;

        public BusTrailerDrawer(Vehicle vehicle, Vehicle frontBus) : base(vehicle)
        {
            this.frontBus = frontBus;

            // Only the left outline is read; the right corner is later taken as its mirror by
            // rotating with -frontAngle.
            var busFrontPoints = frontBus.Geometry.GetPoints(Side.Left);
            // The angle in radians from the Y axis to the vector from (0, -WheelBase) toward the
            // last left outline point, and that vector's length, let RefreshTunnel rebuild the
            // corner from frontBus.Position.RearPoint.
            var p1 = new Point2d(0, -frontBus.Dimensions.WheelBase);
            var p2 = p1.GetVectorTo(busFrontPoints.Last().ToCADPoint());
            frontAngle = Vector2d.YAxis.FromCADVector().GetAngleDeg(p2.FromCADVector());
            frontAngle = frontAngle.DegreesToRadians();
            frontLength = p2.Length;

            var trailerPoints = this.Vehicle.Geometry.GetPoints(Side.Left);
            // Measured the same way for the trailer, from its local origin to the first left
            // outline point, and later applied at Vehicle.Position.FrontPoint.
            var p3 = new Point2d(0, 0);
            var p4 = p3.GetVectorTo(trailerPoints.First().ToCADPoint());
            trailerAngle = Vector2d.YAxis.FromCADVector().GetAngleDeg(p4.FromCADVector());
            trailerAngle = trailerAngle.DegreesToRadians();
            
            trailerLength = p4.Length;
        }

        /// <summary>
        /// Depth of one zigzag tooth so each slanted segment, spanning half a step along the
        /// tunnel, is 0.35 long: step 0.4 gives half 0.2 and sqrt(0.35² - 0.2²) ≈ 0.287. Steps of
        /// 0.7 or more give 0, because minimum is raised to half and the square root never gets a
        /// negative.
        /// </summary>
        private double getInnerOffset(double outerPointStep)
        {
            double halfWorkingWidth = outerPointStep / 2;
            double minimum = 0.35;           
            if (minimum <= halfWorkingWidth) minimum = halfWorkingWidth;         
            var l = Math.Sqrt((minimum * minimum) - (halfWorkingWidth * halfWorkingWidth));
            return l;
        }

        /// <summary>
        /// Runs from Draw while connectionCircle is null: creates the chassis through the base, two
        /// empty polylines that RefreshTunnel fills, and a circle of radius 0.05 on the trailer's
        /// front point.
        /// </summary>
        private void Initialize(TransactionWrapper tw)
        {
            // vehicle connection
            var vehicleLayer = getSettings().Layers.Vehicle;

            // trailer connection
            InitializeChasis(tw);

            // bus connection
            var leftPl = tw.CreateEntity<Polyline>(vehicleLayer);
            leftConnection = leftPl.Id;
            var rightPl = tw.CreateEntity<Polyline>(vehicleLayer);
            rightConnection = rightPl.Id;

            var circle = tw.CreateEntity<Circle>(vehicleLayer);
            circle.Center = CADGraphicsConverter.ToCADPoint(Vehicle.Position.FrontPoint).GetAs3d();
            circle.Radius = 0.05;
            connectionCircle = circle.Id;
        }

        /// <summary>
        /// Tooth count from the trailer's FrontLength, used negated: FrontLength -0.5 gives 1.0 /
        /// 0.35 ≈ 2.86, rounded up to 3. Results of 1 or less become 2, so the (count - 1) divisors
        /// in RefreshTunnel are never zero.
        /// </summary>
        private int getNumberOfTunnelPoints()
        {
            var l = -Vehicle.Dimensions.FrontLength * 2;
            int points = (int)Math.Ceiling(l / 0.35);
            if (points <= 1) points = 2;
            return points;
        }

        private void RefreshTunnel(TransactionWrapper tw)
        {
            // Directions are read fresh on each call, so the tunnel follows both vehicles as they
            // move.
            var busDir = CADGraphicsConverter.ToCADVector(frontBus.Position.Direction);
            var trailerDir = CADGraphicsConverter.ToCADVector(Vehicle.Position.Direction);

            // front vector positive angle side
            var leftFrontVector = busDir.RotateBy(frontAngle).GetNormal() * frontLength;

            // front vector negative angle side
            var rightFrontVector = busDir.RotateBy(-frontAngle).GetNormal() * frontLength;

            // rear vector positive angle side
            var leftTrailerVector = trailerDir.RotateBy(trailerAngle).GetNormal() * trailerLength;

            // rear vector negative angle side
            var rightTrailerVector = trailerDir.RotateBy(-trailerAngle).GetNormal() * trailerLength;

            // tunnel vertices
            var busRearLeft = CADGraphicsConverter.ToCADPoint(frontBus.Position.RearPoint).Add(leftFrontVector);
            // The four tunnel corners are the bus's rear pair, offset from frontBus RearPoint by
            // the mirrored ±frontAngle vectors, and the trailer's front pair, offset from its
            // FrontPoint.
            var busRearRight = CADGraphicsConverter.ToCADPoint(frontBus.Position.RearPoint).Add(rightFrontVector);
            var trailerFrontLeft = CADGraphicsConverter.ToCADPoint(Vehicle.Position.FrontPoint).Add(leftTrailerVector);
            var trailerFrontRight = CADGraphicsConverter.ToCADPoint(Vehicle.Position.FrontPoint).Add(rightTrailerVector);

            // tunnel vectors
            var busRear2FrontLeft = busRearLeft.GetVectorTo(busRearRight);
            // Both vectors run left to right across one end of the tunnel, and their angle picks
            // between a straight and a bent tunnel.
            var busFront2FrontRight = trailerFrontLeft.GetVectorTo(trailerFrontRight);

            // get angle between current position and next
            var tunnelAngle = Vehicle.Position.Direction.GetAngleDeg(frontBus.Position.Direction);

            int numberOfTunnelPoints = getNumberOfTunnelPoints();

            tunnelAngle = busRear2FrontLeft.FromCADVector().GetAngleDeg(busFront2FrontRight.FromCADVector());

            var leftConnectionPoints = new List<Point2d>();
            var rightConnectionPoints = new List<Point2d>();

            // Parallel end edges, less than 0.0001 degrees apart, give a straight tunnel. Each
            // side gets n outer points one step apart and n - 1 inner points half a step ahead,
            // pushed toward the other side by the tooth depth, 2n - 1 in all; with n = 3 the left
            // side is start, inner, outer, inner, end.
            if (Math.Abs(tunnelAngle) < 0.0001)
            {
                var tunnelVertical = busRearLeft.GetVectorTo(trailerFrontLeft);
                var tunnelVerticalNormal = tunnelVertical.GetNormal();
                var tunnelDistance = tunnelVertical.Length;
                // n points means n - 1 steps, so a tunnel length of 1.0 with n = 3 gives steps of
                // 0.5.
                var verticalStep = tunnelDistance / (numberOfTunnelPoints - 1);
                tunnelVertical = tunnelVertical.GetNormal() * verticalStep;
                double innerPointsOffset = getInnerOffset(verticalStep);

                var lPoint = busRearLeft; // start point
                var lPointInner = busRearLeft.Add(busRearLeft.GetVectorTo(busRearRight).GetNormal() * innerPointsOffset).Add(tunnelVerticalNormal * verticalStep / 2); // inner start point

                leftConnectionPoints.Add(lPoint);
                leftConnectionPoints.Add(lPointInner);

                // Adds n - 2 more outer/inner pairs; the last outer point is trailerFrontLeft
                // itself.
                for (int i = 0; i <= numberOfTunnelPoints - 3; i++)
                {
                    lPoint = lPoint.Add(tunnelVertical);
                    leftConnectionPoints.Add(lPoint);
                    lPointInner = lPointInner.Add(tunnelVertical);
                    leftConnectionPoints.Add(lPointInner);
                }
                leftConnectionPoints.Add(trailerFrontLeft); // end point

                // right side
                var rPoint = busRearRight;
                // The right side reuses the left side's step vector and depth, pushed across
                // toward busRearLeft.
                var rPointInner = busRearRight.Add(busRearRight.GetVectorTo(busRearLeft).GetNormal() * innerPointsOffset).Add(tunnelVerticalNormal * verticalStep / 2);
                rightConnectionPoints.Add(rPoint);
                rightConnectionPoints.Add(rPointInner);
                for (int i = 0; i <= numberOfTunnelPoints - 3; i++)
                {
                    rPoint = rPoint.Add(tunnelVertical);
                    rightConnectionPoints.Add(rPoint);
                    rPointInner = rPointInner.Add(tunnelVertical);
                    rightConnectionPoints.Add(rPointInner);
                }
                rightConnectionPoints.Add(trailerFrontRight);
            }
            else
            {
                // In the bent case the two end edges, taken as infinite lines, meet in one point
                // that becomes the centre of a fan; any other intersection count stops the draw
                // with an exception.
                Point2d intersectionPoint;
                using (var line1 = new Line2d(busRearLeft, busRearRight))
                using (var line2 = new Line2d(trailerFrontLeft, trailerFrontRight))
                {
                    var intersection = line1.IntersectWith(line2);
                    if (intersection.Length != 1) throw new InvalidOperationException("Lines must have exactly 1 intersection point!");
                    intersectionPoint = intersection[0];
                }

                var leftVector = intersectionPoint.GetVectorTo(trailerFrontLeft);
                var startVector = intersectionPoint.GetVectorTo(busRearLeft);
                var rightVector = intersectionPoint.GetVectorTo(trailerFrontRight);
                var endVector = intersectionPoint.GetVectorTo(busRearRight);

                // The angle from the bus-rear corner to the trailer-front corner is split into n -
                // 1 steps. Arc length is radius times angle in radians, so radius 2 and 30° give
                // about 1.05, and each side's per-step arc sets its own tooth depth.
                var angle = startVector.FromCADVector().GetAngleDeg(leftVector.FromCADVector());
                var stepAngle = angle.DegreesToRadians() / (numberOfTunnelPoints - 1);

                var leftArcLength = leftVector.Length * Math.PI * angle / 180;
                var rightArcLength = rightVector.Length * Math.PI * angle / 180;

                var leftArcPlenghtStep = leftArcLength / (numberOfTunnelPoints - 1);
                var rightArcPlenghtStep = rightArcLength / (numberOfTunnelPoints - 1);

                double outerPointsLeftOffset = getInnerOffset(leftArcPlenghtStep);
                double outerPointsRightOffset = getInnerOffset(rightArcPlenghtStep);

                double leftLenght = 0, rightLenght = 0;
                var l1 = leftVector.Length;
                var l2 = rightVector.Length;
                // Inner points move toward the other side: on the larger radius they are pulled
                // toward the centre, and on the smaller they are pushed away from it.
                if (l1 > l2)
                {
                    leftLenght = l1 - outerPointsLeftOffset;
                    rightLenght = l2 + outerPointsRightOffset;
                }
                else
                {
                    leftLenght = l1 + outerPointsLeftOffset;
                    rightLenght = l2 - outerPointsRightOffset;
                }

                // Each step places an outer point at radius l1 or l2 along v, turns half a step
                // for the inner point, then turns the other half. The n - 1 steps plus the trailer
                // corners give 2n - 1 points per side.
                var v = startVector.GetNormal();
                for (int i = 0; i < (numberOfTunnelPoints - 1); i++)
                {
                    var p2 = intersectionPoint.Add(v * l1);
                    leftConnectionPoints.Add(p2);
                    p2 = intersectionPoint.Add(v * l2);
                    rightConnectionPoints.Add(p2);

                    v = v.RotateBy(stepAngle / 2);
                    p2 = intersectionPoint.Add(v * leftLenght);
                    leftConnectionPoints.Add(p2);
                    p2 = intersectionPoint.Add(v * rightLenght);
                    rightConnectionPoints.Add(p2);

                    v = v.RotateBy(stepAngle / 2);
                }

                leftConnectionPoints.Add(trailerFrontLeft);
                rightConnectionPoints.Add(trailerFrontRight);
            }


            // ReplacePoints swaps in the new vertex list, and each polyline is then downgraded
            // back to read access.
            var pl1 = tw.GetObjectWrite<Polyline>(leftConnection, false);
            pl1.ReplacePoints(leftConnectionPoints);
            pl1.DowngradeOpen();

            var pl2 = tw.GetObjectWrite<Polyline>(rightConnection, false);
            pl2.ReplacePoints(rightConnectionPoints);
            pl2.DowngradeOpen();
        }

        public override void Draw(TransactionWrapper tw)
        {
            // Wheels are drawn before the one-time setup and the chassis alignment. The tunnel is
            // rebuilt afterwards from the front bus's current position.
            DrawWheels(tw);

            if (connectionCircle.IsNull) Initialize(tw);
            drawOrUpdateAttach(tw);

            AlignToNewPosition(tw, chasisId);

            // input
            // first draw bus, than trailer
            // we need: bus position, bus line (from position and direction), trailer position, trailer direction(angled) distance from point

            RefreshTunnel(tw);

            // Moves the connection circle to the trailer's front point on every call.
            var circle = tw.GetObjectWrite<Circle>(connectionCircle, false);
            circle.Center = CADGraphicsConverter.ToCADPoint(Vehicle.Position.FrontPoint).GetAs3d();
        }

        public override IEnumerable<ObjectId> GetObjectIds()
        {
            // Null ids, from before the first Draw or after Delete, are dropped, and the result is
            // materialized as a list.
            return base.GetObjectIds().Concat(new[] { leftConnection, rightConnection, connectionCircle }).Where(x => !x.IsNull).ToList();
        }

        public override void Delete(Document document)
        {
            document.Erase(new ObjectId[] { leftConnection, rightConnection, connectionCircle });
            // Nulling connectionCircle also makes the next Draw run Initialize again.
            connectionCircle = rightConnection = leftConnection = ObjectId.Null;
            base.Delete(document);
        }

        public override void Dispose()
        {
            base.Dispose();
        }
    }

}
