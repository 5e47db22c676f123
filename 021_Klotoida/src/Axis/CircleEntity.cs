/*
 * Describes a circle or circular arc element of an axis: a CircleInfo with center and radius,
 * start and end points on it, and a direction flag. The constructor copies geometry from a
 * CircularArc2d. Picked points are pulled onto the circle radially, and isClockWise comes from a
 * neighbouring clothoid or is set by callers. GetBulge and GetCircleSegmentLength combine the end
 * points with isClockWise, so both must be set first. The isAngleOnTop helpers decide whether the
 * counterclockwise turn from one radius to the other stays under 180 degrees.
 */
using System;
using Teigha.Geometry;
using Utility;

namespace Klotoida.Axis
{
    /// <summary>
    /// Klasa koja opisuje kruznicu/luk
    /// </summary>
    [Serializable]
    public class CircleEntity : Entity
    {
        public CircleInfo circle;
        /// <summary>
        /// Drives the sign of the bulge and which of the two possible sweeps IsAngleOverPi and
        /// GetCircleSegmentLength use.
        /// </summary>
        public bool isClockWise;
        public Point2d startPoint;
        public Point2d endPoint;
        /// <summary>
        /// True only when the source arc was open; for a full circle startPoint and endPoint stay
        /// at the default (0,0) until set.
        /// </summary>
        public bool isArc = false;
        public long arcId = 0;

        public CircleEntity(CircularArc2d cir)
        {
            this.circle = new CircleInfo(Helper.ToPoint3d_Em(cir.Center), cir.Radius);
            this.entityType = EntityType.Circle;
            if (!cir.IsClosed())
            {
                this.startPoint = cir.StartPoint;
                this.endPoint = cir.EndPoint;
                this.isArc = true;
            }
        }

        /// <summary>
        /// Metoda koja postavlja pocetnu tacku luka
        /// </summary>
        /// <param name="point">Pozicija pocetne tacke</param>
        public void SetStartPoint(Point2d point)
        {
            // Radial projection: the infinite line through the center and the point meets the
            // circle twice, and the meeting nearer the point is kept. Example: center (0,0),
            // radius 5 and point (10,0) give (5,0) and (-5,0), so (5,0) is kept.
            LineInfo l1 = new LineInfo(circle.CenterPoint, Helper.ToPoint3d_Em(point));
            Point2d[] res = circle.GetCircularArc2d().IntersectWith(l1.GetLine2d());
            startPoint = Helper.GetCloserPoint(res, point);
        }

        /// <summary>
        /// Metoda koja postavlja krajnju tacku luka
        /// </summary>
        /// <param name="point">Pozicija krajnje tacke</param>
        public void SetEndPoint(Point2d point)
        {
            LineInfo l1 = new LineInfo(circle.CenterPoint, Helper.ToPoint3d_Em(point));
            Point2d[] res = circle.GetCircularArc2d().IntersectWith(l1.GetLine2d());
            endPoint = Helper.GetCloserPoint(res, point);
        }

        /// <summary>
        /// Metoda koja za zadatu Klotoidu odredjuje smer oriejntacije kruga
        /// </summary>
        /// <param name="clothoide">Zadata klotoida</param>
        public void OrientationFromClothoide(ClothoideEntity clothoide)
        {
            // The test uses the clothoid's own circle center. p2 is the foot of the perpendicular
            // from that center onto the clothoid line, and p3 is p2 moved one unit along the
            // line's left-hand normal.
            Line2d line = clothoide.line.GetLine2d();
            Point2d p1 = clothoide.circle.CenterPoint2D;
            Point2d p3;
            Point2d p2 = line.IntersectWith(new Line2d(p1, clothoide.line.GetVector2d().GetPerpendicularVector()))[0];
            Vector2d v = clothoide.line.GetVector2d();
            v = v.GetPerpendicularVector();
            p3 = p2 + v.GetNormal();
            // If p3 is nearer the center than p2, the center lies left of the line direction and
            // the arc turns counterclockwise. Example: line along +x and center (0,5) give p2
            // (0,0) and p3 (0,1), with distances 4 and 5, so isClockWise becomes false.
            if (p3.GetDistanceTo(clothoide.circle.CenterPoint2D) < p2.GetDistanceTo(clothoide.circle.CenterPoint2D))
            {
                isClockWise = false;
            }
            else
            {
                isClockWise = true;
            }
        }
        /// <summary>
        /// Metoda koja za zadatu Pravu odredjuje smer oriejntacije kruga
        /// </summary>
        /// <param name="line">Zadata prava</param>
        public bool GetOrientationFromLine(LineInfo line)
        {
            // Same left/right test as OrientationFromClothoide, but with this circle's center, and
            // the answer is returned instead of stored.
            Line2d l = line.GetLine2d();
            Point2d p1 = circle.CenterPoint2D;
            Point2d p3;
            Point2d p2 = l.IntersectWith(new Line2d(p1, line.GetVector2d().GetPerpendicularVector()))[0];
            Vector2d v = line.GetVector2d();
            v = v.GetPerpendicularVector();
            p3 = p2 + v.GetNormal();
            if (p3.GetDistanceTo(circle.CenterPoint2D) < p2.GetDistanceTo(circle.CenterPoint2D))
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Metoda koja krajnu tacku luka postavlja na udaljenost pod zadatim uglom
        /// </summary>
        /// <param name="angle">Ugao u radijanima</param>
        public void SetEndPointByAngle(double angle)
        {
            // The unit direction of the start–center line is rotated by angle, negated when the
            // arc runs clockwise. A line through the center in that direction meets the circle
            // twice, and the meeting nearer center + v becomes the end point.
            Vector2d v = new LineInfo(Helper.ToPoint3d_Em(startPoint), circle.CenterPoint).GetVector2d().GetNormal();
            if (isClockWise)
            {
                v = v.RotateBy(-angle);
            }
            else
            {
                v = v.RotateBy(angle);
            }
            Line2d l = new Line2d(circle.CenterPoint2D, v);
            Point2d[] points = circle.GetCircularArc2d().IntersectWith(l);
            endPoint = Helper.GetCloserPoint(points, circle.CenterPoint2D + v);
        }

        /// <summary>
        /// Metoda koja vraca izbocenje
        /// </summary>
        /// <returns>Bulge luka</returns>
        public double GetBulge()
        {
            // Bulge is the tangent of a quarter of the sweep, computed as sagitta over half-chord.
            // The half-chord a is capped at the radius so the square root stays real when rounding
            // pushes the chord past the diameter. Example: radius 1 and a quarter arc give a =
            // 0.7071, sagitta 0.2929 and bulge 0.4142, which is tan 22.5°.
            double a = 0.5 * startPoint.GetDistanceTo(endPoint);
            if(a > circle.Radius)
            {
                a = circle.Radius;
			}
			double res = (circle.Radius - Math.Sqrt(circle.Radius * circle.Radius - a * a)) / a;
            // For a sweep over 180 degrees, the formula above gives the value for the shorter arc
            // on the same chord. Its reciprocal is tan(θ/4) for the longer arc.
            if (IsAngleOverPi())
            {
                res = 1 / res;
            }
            // Clockwise arcs get a negative bulge, the polyline convention for clockwise segments.
            if (isClockWise)
            {
                res *= -1;
            }
            return res;
        }

        /// <summary>
        /// isAngleOnTop says whether the counterclockwise turn from the start radius to the end
        /// radius is under 180 degrees. A counterclockwise arc is over π when that turn is not. A
        /// clockwise arc runs the other way, so it is over π exactly when that turn is under 180.
        /// </summary>
        private bool IsAngleOverPi()
        {
            Vector2d v1 = startPoint - circle.CenterPoint2D;
            Vector2d v2 = endPoint - circle.CenterPoint2D;
            bool res = isAngleOnTop(v1, v2);
            res = !res;
            if (isClockWise)
            {
                res = !res;
            }
            return res;
        }

        /// <summary>
        /// Metoda za razmenu pocetne i krajnje tacke luka
        /// </summary>
        public void SwapPoints()
        {
            Point2d point = this.startPoint;
            this.startPoint = this.endPoint;
            this.endPoint = point;
        }

        /// <summary>
        /// GetAngleTo gives the unsigned angle between the two radius lines, from 0 to 180 degrees.
        /// The sweep is that angle or 360 minus it, chosen by isAngleOnTop and the direction, and
        /// the length is 2πR·sweep/360. Example: R = 10, counterclockwise and 90° on top give
        /// 15.71.
        /// </summary>
        public double GetCircleSegmentLength()
        {
            LineEntity l1, l2;
            l1 = new LineEntity(new LineInfo(Helper.ToPoint3d_Em(startPoint), circle.CenterPoint));
            l2 = new LineEntity(new LineInfo(Helper.ToPoint3d_Em(endPoint), circle.CenterPoint));
            double smallOrientalAngle = Helper.RadToDegree(l1.line.GetVector2d().GetAngleTo(l2.line.GetVector2d()));
            double bigOrientalAngle = 360 - smallOrientalAngle;
            double desiredAngle;
            if (isAngleOnTop(l1, l2))
            {
                if (isClockWise)
                {
                    desiredAngle = bigOrientalAngle;
                }
                else
                {
                    desiredAngle = smallOrientalAngle;
                }
            }
            else
            {
                if (isClockWise)
                {
                    desiredAngle = smallOrientalAngle;
                }
                else
                {
                    desiredAngle = bigOrientalAngle;
                }
            }
            return 2 * Math.PI * circle.Radius * desiredAngle / 360;
        }

        /// <summary>
        /// Takes the difference of the two direction angles, wraps it into 0–360 degrees and tests
        /// it against 180. Example: 350° and 10° give −340°, which wraps to 20°, so the result is
        /// true.
        /// </summary>
        private bool isAngleOnTop(LineEntity l1, LineEntity l2)
        {
            double l1a, l2a, r;
            l1a = l1.line.GetVector2d().Angle;
            l2a = l2.line.GetVector2d().Angle;
            r = l2a - l1a;
            if (r < 0)
            {
                r += Helper.DegreeToRad(360);
            }

            if (r < Helper.DegreeToRad(180))
            {
                return true;
            }
            else return false;
        }
        /// <summary>
        /// Same test on raw vectors, used by IsAngleOverPi.
        /// </summary>
        private bool isAngleOnTop(Teigha.Geometry.Vector2d vec1, Teigha.Geometry.Vector2d vec2)
        {
            double l1a, l2a, r;
            l1a = vec1.Angle;
            l2a = vec2.Angle;
            r = l2a - l1a;
            if (r < 0)
            {
                r += Helper.DegreeToRad(360);
            }

            if (r < Helper.DegreeToRad(180))
            {
                return true;
            }
            else return false;
        }
    }
    
}
