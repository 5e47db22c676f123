/*
 * Describes a transition curve computed from a line and a circle and turns it into drawing points.
 * GetClothoideDrawingPoints first sets up a local frame. Its x axis runs along the line and its y
 * axis is flipped toward the side of the circle's centre. It then samples the curve at arc-length
 * steps of 1 from 0 to L. Each point's local coordinates are integrals of cos and sin of s²/(2A²),
 * evaluated numerically by SimpsonIntegrator and offset from the stored start point. The frame
 * fields are set only in GetClothoideDrawingPoints, so GetKlotCurrentPoint relies on it having
 * run.
 */
using System;
using System.Collections.Generic;
using Utility;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;

namespace Klotoida.Axis
{
    [Serializable]
    public class ClothoideEntity : Entity
    {
        public bool inverseDirection = false;


        public ClothoideInfo clothoide;
        public LineInfo line;
        public CircleInfo circle;

        private Vector2d dirX;
        private Vector2d dirY;

        public int numOfPoints;

        public ClothoideEntity(ClothoideInfo clothoideInfo, LineInfo lineInfo, CircleInfo circleInfo)
        {
            this.clothoide = clothoideInfo;
            // Builds a fresh LineInfo from the end points, while the circle info is stored as
            // passed.
            this.line = new LineInfo(lineInfo.StartPoint, lineInfo.EndPoint);
            this.circle = circleInfo;
            this.entityType = EntityType.Clothoide;
        }

        public List<Point2d> GetClothoideDrawingPoints()
        {
            dirX = line.GetVector2d().GetNormal();
            dirY = (line.GetVector2d().GetNormal().GetPerpendicularVector()) * RotationDirection();
            var result = new List<Point2d>();
            
            double length = 0;

            // Example: with L = 2.5 the lengths are 0, 1, 2 and 2.5, giving four points; the last
            // step is clamped to L so the end of the curve is always included.
            while (true)
            {
                result.Add(GetKlotCurrentPoint(length));
                if (Math.Abs(length - clothoide.L) < 1e-10)
                {
                    break;
                }
                length = length + 1;
                if (length > clothoide.L)
                {
                    length = clothoide.L;
                }

            }   

            return result;
        }

        private Point2d GetKlotCurrentPoint(double length)
        {
            double X = CalculatePositionX(length);
            double Y = CalculatePositionY(length);
            return clothoide.startPoint + X * dirX + Y * dirY;
        }

        public double CalculatePositionX(double length)
        {
            double tolerance = 0.00000001;

            // The x coordinate is the integral from 0 to length of cos(s²/(2A²)), so A must be
            // nonzero.
            double result = SimpsonIntegrator.Integrate(x => Math.Cos((x * x) / (2 * clothoide.A * clothoide.A)), 0, length, tolerance);
                            
            return result;
        }

        public double CalculatePositionY(double length)
        {
            double tolerance = 0.00000001;

            double result = SimpsonIntegrator.Integrate(x => Math.Sin((x * x) / (2 * clothoide.A * clothoide.A)), 0, length, tolerance);
                                
            return result;
        }



        /// <summary>
        /// Drops a perpendicular from the circle centre onto the line, then steps one unit along
        /// the line's perpendicular vector from the foot. If that step comes closer to the centre
        /// it returns 1, otherwise -1, including when the centre lies on the line.
        /// </summary>
        private int RotationDirection()
        {
            var _line = line.GetLine2d();
            var _point = circle.CenterPoint2D;
            Point2d fPoint, sPoint;

            fPoint = _line.IntersectWith(new Line2d(_point, line.GetVector2d().GetPerpendicularVector()))[0];

            var vector = fPoint + line.GetVector2d().GetPerpendicularVector().GetNormal();

            sPoint = vector;

            if (sPoint.GetDistanceTo(circle.CenterPoint2D) < fPoint.GetDistanceTo(circle.CenterPoint2D))
            {
                return 1;
            }
            else
            {
                return -1;
            }


        }
    }
}
