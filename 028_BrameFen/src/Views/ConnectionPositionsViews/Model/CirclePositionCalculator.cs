/*
 * Computes, in the cross-section plane of a main pipe centred at the origin, where a connection
 * pipe running from ConnectionStart meets the main pipe's circle. Angles are in degrees measured
 * from the X axis, and GetFromAngle maps such an angle to a point on the circle.
 * GetConnectionPointClosest lays the connection pipe's two edges, one ConnectionDiameter apart,
 * toward that point. When an edge would cut into the circle, it falls back to the tangent-side
 * points from GetEndPointMin and GetEndPointMax. The result is a CalculatedConnectionPoint holding
 * three points and two vectors taken from ConnectionStart.
 */
using MyUtilities.Geometry;
using System;

namespace BrameFen.Views.ConnectionPositionsViews.Model
{
    public class CirclePositionCalculator
    {
        public double MainDiameter { get; }
        public double Radius => MainDiameter / 2.0;

        public double ConnectionDiameter { get; }
        public double ConnectionRadius => ConnectionDiameter / 2.0;

        public Point2d ConnectionStart { get; }
        /// <summary>
        /// The side is decided by the sign of X alone; a start at (-200, 0) is on the left, one at
        /// (0, 200) is not.
        /// </summary>
        public bool IsLeftSide => ConnectionStart.X < 0;

        public CirclePositionCalculator(double mainDiameter, double connectionDiameter, Point2d connectionStart)
        {
            MainDiameter = mainDiameter;
            ConnectionDiameter = connectionDiameter;
            ConnectionStart = connectionStart;
        }

        public double GetAngleDeg(Point2d pt)
        {
            var vector = pt.GetAsVector();
            var angle = Vector2d.XAxis.GetAngleDeg(vector);

            return angle;
        }
        /// <summary>
        /// Returns the point on the main circle at that angle; with MainDiameter 100, 90 degrees
        /// gives approximately (0, 50).
        /// </summary>
        public Point2d GetFromAngle(double angleDeg)
        {
            var angleRad = MyUtilities.Helpers.Calculations.DegreesToRadians(angleDeg);

            var cosine = Math.Cos(angleRad) * Radius;
            var sine = Math.Sin(angleRad) * Radius;

            var pt = new Point2d(cosine, sine);
            return pt;
        }

        /// <summary>
        /// Finds the angle at which an edge line meets the main circle. That line runs parallel to
        /// the direction from ConnectionStart toward the origin and is shifted sideways by
        /// ConnectionRadius.
        /// </summary>
        public double GetConnectionAngleDegForCenter()
        {
            Vector2d down = ConnectionStart.GetAsVector().Negate();

            Vector2d unitVectorDown = down.GetUnitVector();

            Vector2d defaultVector = unitVectorDown.Rotate(IsLeftSide ? -90 : 90);

            Point2d circleTangentPt = ConnectionStart.Add(defaultVector * ConnectionRadius);
            // The second point lies one unit further along the inward direction, which fixes the
            // line's direction for the intersection.
            Point2d connectionTangentPt = circleTangentPt.Add(unitVectorDown);

            var result = SharedUtilities.Geometry.CircleLineIntersection.GetIntersection(
                new Point2d(),
                MainDiameter,
                circleTangentPt,
                connectionTangentPt
                );

            // Without any intersection the fallback angle is 90 degrees.
            if (!result.HasIntersectionPoints) return 90;

            Point2d intersectionPt;
            if (result.HasIntersectionPoints && result.IsTangent)
                intersectionPt = result.Point1.Value;
            else
            {
                var pt1 = result.Point1.Value;
                var pt2 = result.Point2.Value;

                // Of two intersections the one with the smaller Y is used; with equal Y the second
                // is taken.
                if (pt1.Y < pt2.Y) intersectionPt = pt1;
                else intersectionPt = pt2;
            }

            double angleDeg = GetAngleDeg(intersectionPt);
            return angleDeg;
        }

        /// <summary>
        /// Takes a candidate angle on the main circle and returns the connection geometry; throws
        /// PathException when ConnectionStart lies within the main radius.
        /// </summary>
        public CalculatedConnectionPoint GetConnectionPointClosest(double angleDeg)
        {
            Vector2d axisU = ConnectionStart.GetAsVector();

            Point2d topConnection = GetFromAngle(angleDeg);
            Vector2d topConnectionToStart = topConnection.GetVectorTo(ConnectionStart);

            // The offset is perpendicular to the line from the circle point to ConnectionStart and
            // is negated on the left side. Scaled to ConnectionDiameter, it places the second
            // edge, from topStart to tb, parallel to the first.
            Vector2d perpendicular = Matrix2d
                .CreateRotation(90)
                .Transform(topConnectionToStart)
                ;

            if (IsLeftSide) perpendicular = perpendicular.Negate();

            Vector2d connectionDirection = perpendicular.GetUnitVector();
            perpendicular = connectionDirection.Multiply(ConnectionDiameter);

            Point2d topStart = ConnectionStart.Add(perpendicular);
            Point2d tb = topConnection.Add(perpendicular);


            // With MainDiameter 100 a start 40 from the origin fails this check and one 60 away
            // passes.
            if (MainDiameter / 2 > axisU.Length)
                throw new KSopt.Exceptions.PathException("Connection pipe start point is inside main pipe!");


            bool isTopUndercut = false;
            bool isBottomUndercut = false;

            // A connection at least as wide as the main pipe always takes the bottom-undercut
            // path, for example diameters 100 and 100.
            isBottomUndercut = MainDiameter <= ConnectionDiameter;

            if (!isBottomUndercut)
            {
                var test = topConnection.GetVectorTo(ConnectionStart);
                // test2 is the signed angle between the direction to ConnectionStart and the
                // radius at the circle point. Beyond 90 degrees either way, ConnectionStart lies
                // on the inner side of the tangent at that point. Which flag is then set depends
                // on IsLeftSide.
                var test2 = test.GetAngleDeg(topConnection.GetAsVector());

                if (test2 > 90) { if (IsLeftSide) isBottomUndercut = true; else isTopUndercut = true; }
                else if (test2 < -90) { if (IsLeftSide) isTopUndercut = true; else isBottomUndercut = true; }
            }

            if (!(isTopUndercut | isBottomUndercut))
            {
                // The second edge is cut with the circle; no intersection marks a top undercut,
                // otherwise tb moves to the cut point nearer topStart.
                var test = GeometryCalculation.GetIntersectionArcLine(new Point2d(), MainDiameter / 2, topStart, tb);
                if (test == null) isTopUndercut = true;
                else
                {
                    Vector2d d1 = test.Item1.GetVectorTo(topStart);
                    Vector2d d2 = test.Item2.GetVectorTo(topStart);

                    Point2d top = d1.Length < d2.Length ? test.Item1 : test.Item2;
                    tb = top;
                }
            }

            // Bottom undercut: the first edge is pinned to the lower-Y point from GetEndPointMin,
            // and the second edge starts one diameter sideways from ConnectionStart. tb becomes
            // the circle cut, nearer ConnectionStart, on the line from topStart toward a point one
            // diameter inward of that pinned point.
            if (isBottomUndercut)
            {
                Point2d endPoint = GetEndPointMin();
                topConnection = endPoint;

                topStart = GetTopStart(topConnection);

                Vector2d direction2 = topConnection.GetVectorTo(new Point2d());
                direction2 = direction2.GetUnitVector();
                Vector2d yOffset = direction2.Multiply(ConnectionDiameter);

                tb = topConnection.Add(yOffset);

                var interSections = GeometryCalculation.GetIntersectionArcLine(new Point2d(), Radius, topStart, tb);

                Vector2d distanceToItem1 = interSections.Item1.GetVectorTo(ConnectionStart);
                Vector2d distanceToItem2 = interSections.Item2.GetVectorTo(ConnectionStart);
                Point2d bottom = distanceToItem1.Length < distanceToItem2.Length
                    ? interSections.Item1
                    : interSections.Item2;

                tb = bottom;
            }
            else if (isTopUndercut)
            {
                // Top undercut: the second edge ends at the higher-Y point from GetEndPointMax,
                // and the first edge's circle point is derived from it by GetBottomPoint.
                tb = GetEndPointMax();
                topConnection = GetBottomPoint(tb);
                topStart = GetTopStart(topConnection);
            }

            // BottomConnection receives the local topConnection and TopConnection receives tb.
            var calculatedConnectionPoint = new CalculatedConnectionPoint()
            {
                BottomConnection = topConnection,
                TopStart = topStart,
                TopConnection = tb,
            };


            // Up and Downstream are measured from ConnectionStart, to the start of the second edge
            // and to the first edge's circle point.
            calculatedConnectionPoint.Up = ConnectionStart.GetVectorTo(topStart);
            calculatedConnectionPoint.Downstream = ConnectionStart.GetVectorTo(topConnection);

            return calculatedConnectionPoint;
        }

        /// <summary>
        /// Gets the only possible endpoint rotating counter clock wise.
        /// </summary>
        Point2d GetEndPointMin()
        {
            var result = GeometryCalculation.GetTangentPointsWithPoint(
                new Point2d(),
                MainDiameter / 2,
                ConnectionStart
                );


            Point2d minPoint;
            // On equal Y the first point is kept; with Y values 48.4 and -48.4 the second is
            // chosen.
            if (result.Item1.Y <= result.Item2.Y) minPoint = result.Item1;
            else minPoint = result.Item2;

            return minPoint;
        }

        /// <summary>
        /// Gives the angles of the lower-Y and higher-Y points; the incoming ref values are ignored
        /// and overwritten.
        /// </summary>
        public void GetMinMaxAngle(ref double minAngle, ref double maxAngle)
        {
            Point2d pt1 = GetEndPointMin();
            Point2d pt2 = GetEndPointMax();

            minAngle = GetAngleDeg(pt1);
            maxAngle = GetAngleDeg(pt2);
        }

        Point2d GetEndPointMax()
        {
            var result = GeometryCalculation.GetTangentPointsWithPoint(
                new Point2d(),
                MainDiameter / 2,
                ConnectionStart
                );

            Point2d minPoint;
            // Picks the higher Y; on equal Y the second point wins, the opposite of the tie rule
            // in GetEndPointMin.
            if (result.Item1.Y > result.Item2.Y) minPoint = result.Item1;
            else minPoint = result.Item2;

            return minPoint;
        }

        /// <summary>
        /// Derives the first edge's circle point from the second edge's end topPoint. The arccosine
        /// of ConnectionDiameter over the distance from topPoint to ConnectionStart needs that
        /// distance to be at least ConnectionDiameter; otherwise Math.Acos returns NaN.
        /// </summary>
        Point2d GetBottomPoint(Point2d topPoint)
        {
            var tp = topPoint.GetVectorTo(ConnectionStart).Length;
            var hb = ConnectionDiameter;

            var abh = Math.Acos(hb / tp);
            double abhDeg = MyUtilities.Helpers.Calculations.RadiansToDegrees(abh);

            Vector2d d2 = ConnectionStart.GetVectorTo(topPoint).GetUnitVector();

            Matrix2d rotation = Matrix2d.CreateRotation(-abhDeg);
            Vector2d da = rotation.Transform(d2).Multiply(ConnectionDiameter);

            if (IsLeftSide) da = da.Negate();
            var tb = topPoint.Add(da.Negate());

            // The line from ConnectionStart through tb is cut with the circle, and the cut nearer
            // ConnectionStart is returned, with Item1 winning ties within 0.0001.
            var t1 = GeometryCalculation.GetIntersectionArcLine(
                new Point2d(),
                MainDiameter / 2,
                ConnectionStart,
                tb);

            Vector2d distanceToItem1 = t1.Item1.GetVectorTo(ConnectionStart);
            Vector2d distanceToItem2 = t1.Item2.GetVectorTo(ConnectionStart);

            Point2d result;
            if (distanceToItem1.Length < distanceToItem2.Length + 0.0001)
                result = t1.Item1;
            else
                result = t1.Item2;

            return result;
        }

        /// <summary>
        /// Moves ConnectionStart sideways by ConnectionDiameter, perpendicular to the direction
        /// toward bottomEnd, with the turn direction set by IsLeftSide.
        /// </summary>
        Point2d GetTopStart(Point2d bottomEnd)
        {
            Vector2d direction2 = ConnectionStart.GetVectorTo(bottomEnd);
            direction2 = direction2.GetUnitVector();

            Matrix2d rotation2 = Matrix2d.CreateRotation(IsLeftSide ? 90 : -90);
            direction2 = rotation2.Transform(direction2);

            Vector2d topConnectionOffset = direction2.Multiply(ConnectionDiameter);

            var h1 = ConnectionStart.Add(topConnectionOffset);
            return h1;
        }
    }

    /// <summary>
    /// Plain result holder; its points and vectors are in the same 2D plane as the calculator's
    /// inputs.
    /// </summary>
    public class CalculatedConnectionPoint
    {
        public Point2d TopConnection { get; set; }
        public Point2d TopStart { get; set; }
        public Point2d BottomConnection { get; set; }
        public Vector2d Up { get; set; }
        public Vector2d Downstream { get; set; }
    }
}
