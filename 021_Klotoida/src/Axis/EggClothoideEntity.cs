/*
 * Describes a transition curve between two circles and samples it for drawing. It works like
 * ClothoideEntity, except that the frame comes from the stored axis line with y flipped toward
 * circle1's centre. Sampling runs from arc length L1 to L2 in steps of 1, and each point is offset
 * from firstClothPoint. The constructor copies both circles and the line into new info objects.
 */
using System;
using System.Collections.Generic;
using Utility;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Klotoida.Axis
{
    [Serializable]
    public class EggClothoideEntity : Entity
    {
        public bool inverseDirection = false;

        public EggClothoideInfo clothoide;
        public CircleInfo circle1;
        public CircleInfo circle2;
        public LineInfo line;

        private Vector2d dirX;
        private Vector2d dirY;

        public int numOfPoints;

        public EggClothoideEntity(EggClothoideInfo eggClothoide, CircleInfo circle1, CircleInfo circle2, LineInfo line)
        {
            clothoide = eggClothoide;
            this.circle1 = new CircleInfo(circle1.CenterPoint, circle1.Radius);
            this.circle2 = new CircleInfo(circle2.CenterPoint, circle2.Radius);
            this.line = new LineInfo(line.StartPoint, line.EndPoint);
            entityType = EntityType.EggClothoide;
        }

        public List<Point2d> GetClothoideDrawingPoints()
        {
            dirX = line.GetVector2d().GetNormal();
            dirY = (line.GetVector2d().GetNormal().GetPerpendicularVector()) * RotationDirection();
            var result = new List<Point2d>();

            // Sampling starts at L1, not 0, so only the stretch between the two arc lengths is
            // returned. Example: L1 = 3.2 and L2 = 5.5 give lengths 3.2, 4.2, 5.2 and 5.5.
            double length = clothoide.L1;


            while (true)
            {
                result.Add(GetKlotCurrentPoint(length));
                if (Math.Abs(length - clothoide.L2) < 1e-10)
                {
                    break;
                }
                length = length + 1;
                if (length > clothoide.L2)
                {
                    length = clothoide.L2;
                }

            }



            return result;
        }

        private Point2d GetKlotCurrentPoint(double length)
        {
            double X = CalculatePositionX(length);
            double Y = CalculatePositionY(length);
            // firstClothPoint is where arc length 0 lands, since both integrals are zero there.
            return clothoide.firstClothPoint + X * dirX + Y * dirY;
        }

        public double CalculatePositionX(double length)
        {
            double tolerance = 0.00000001;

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
        /// Same side test as ClothoideEntity, made against circle1's centre.
        /// </summary>
        private int RotationDirection()
        {
            var _line = line.GetLine2d();
            var _point = circle1.CenterPoint2D;
            Point2d fPoint, sPoint;

            fPoint = _line.IntersectWith(new Line2d(_point, line.GetVector2d().GetPerpendicularVector()))[0];

            var vector = fPoint + line.GetVector2d().GetPerpendicularVector().GetNormal();

            sPoint = vector;

            if (sPoint.GetDistanceTo(circle1.CenterPoint2D) < fPoint.GetDistanceTo(circle1.CenterPoint2D))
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
