/*
 * Builds a circular arc from a chord length and a depth, storing point offsets relative to the
 * start point for Refresh to place. The chord runs from the start point along +x to (length, 0).
 * The constructor only computes the offsets and the length, so all positions stay at (0,0) until
 * Refresh is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Format066Holder;
using Profiler.Enums;

namespace Profiler.Construction
{
    public class ArcDepthParameters : IArcParameter
    {
        List<Point2D> relativeInterpolatedPoints;

        public Point2D MinPoint { get; private set; }

        public Point2D MaxPoint { get; private set; }

        public ArcDepthParameters(double lenght, double depth, double numberOfPoints)
        {
            Depth = depth;
            Lenght = lenght;

            double D = depth;
            double AB = lenght / 2;
            double R = 0;

            double alpha = 0;
            double beta = 0;
            double ax = 0;
            double ay = 0;

            // The radius comes from the chord half-length and the depth: R = (D² + AB²) / 2D.
            // Example: length 10 and depth 2 give AB 5, R 7.25 and alpha ≈ 0.81 rad. The centre
            // offset is then (5, 5.25), the central angle ≈ 1.52 rad and the arc length ≈ 11.04.
            // The arc's midpoint is (5, -2), so a positive depth bulges towards -y and a negative
            // one towards +y.
            R = (D * D + AB * AB) / (2 * D);
            Radius = R;
            alpha = Math.Acos(AB / R);
            // Deeper than a semicircle: the centre lies on the arc side of the chord, so the
            // major arc is taken.
            if (Math.Abs(D) > AB)
            {
                alpha = (D > 0 ? 0 : 2 * Math.PI) - alpha;
            }
            beta = 0.5 * Math.PI - alpha;
            // (ax, ay) is the centre's offset from the start point. Because cos(alpha) = AB/R, the
            // start point lies at angle alpha+π and the chord's far end at 2π-alpha.
            ax = AB;
            ay = R * Math.Sin(alpha);

            // This is the central angle swept between those two angles; cStep splits it into
            // numberOfPoints+1 equal steps.
            double cAngle = Math.PI - 2 * alpha;

            double cStep = cAngle / (numberOfPoints + 1);

            // The first point is one step past the start point, and the last falls on the chord
            // end (length, 0).
            double current = alpha + cStep;

            current += Math.PI;
            relativeInterpolatedPoints = new List<Point2D>();
            InterpolatedPoints = new List<Point2D>();
            MinPoint = new Point2D(0, 0);
            MaxPoint = new Point2D(0, 0);

            for (int i = 0; i < numberOfPoints + 1; i++)
            {
                double bx = R * Math.Cos(current);
                double by = R * Math.Sin(current);
                current += cStep;
                relativeInterpolatedPoints.Add(new Point2D(ax + bx, ay + by));
                InterpolatedPoints.Add(new Point2D(0, 0));
            }
            ArcLenght = R * cAngle;
        }

        /// <summary>
        /// Same placement as ArcAngleParameters.Refresh: each point becomes position plus its
        /// offset, updated in place, and the bounding box is rebuilt starting from the first point.
        /// </summary>
        public void Refresh(Point2D position)
        {
            for (int i = 0; i < relativeInterpolatedPoints.Count; i++)
            {
                Point2D relativePoint = relativeInterpolatedPoints[i];
                Point2D currentPoint = InterpolatedPoints[i];
                currentPoint.X = position.X + relativePoint.X;
                currentPoint.Y = position.Y + relativePoint.Y;

                if (i == 0)
                {
                    MaxPoint.X = MinPoint.X = currentPoint.X;
                    MaxPoint.Y = MinPoint.Y = currentPoint.Y;
                }
                else
                {
                    if (MinPoint.X > currentPoint.X)
                    {
                        MinPoint.X = currentPoint.X;
                    }
                    else if (MaxPoint.X < currentPoint.X)
                    {
                        MaxPoint.X = currentPoint.X;
                    }

                    if (MinPoint.Y > currentPoint.Y)
                    {
                        MinPoint.Y = currentPoint.Y;
                    }
                    else if (MaxPoint.Y < currentPoint.Y)
                    {
                        MaxPoint.Y = currentPoint.Y;
                    }
                }
            }
        }

        public double Lenght { get; private set; }

        public double Depth { get; private set; }

        public virtual Point2D GetStartPoint()
        {
            throw new NotSupportedException();
        }

        public Point2D EndPoint
        {
            get
            {
                return InterpolatedPoints.Last();
            }
        }

        public List<Point2D> InterpolatedPoints { get; private set; }

        public double Radius { get; private set; }

        public Angle ArcAngle { get; private set; }

        public double ArcLenght { get; private set; }

        public ArcType TypeOfArc { get; private set; }
    }
}
