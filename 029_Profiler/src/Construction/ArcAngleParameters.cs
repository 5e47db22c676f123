/*
 * Builds a circular arc from a radius, a start angle, an end angle and a point count. Each point
 * is stored as an offset from the start point, so Refresh can shift the whole arc to any start
 * position in place. The constructor computes the offsets and the length once, then calls Refresh.
 * Refresh also keeps an axis-aligned bounding box of the placed points.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Format066Holder;
using Profiler.Enums;

namespace Profiler.Construction
{
    public class ArcAngleParameters : IArcParameter
    {
        List<Point2D> relativeInterpolatedPoints;

        public Point2D GetStartPoint()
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
        public Point2D MinPoint { get; private set; }
        public Point2D MaxPoint { get; private set; }

        public ArcAngleParameters(double radius, Angle startAngle, Angle endAngle, int numberOfPoints, Point2D startPoint, ArcType type)
        {
            Radius = radius;
            StartAngle = startAngle;
            EndAngle = endAngle;
            TypeOfArc = type;
            
            double R = radius;
            // Both angles are turned by 180° so that the start point sits at angle start on the
            // circle. The centre then lies R away from the start point in the direction of
            // startAngle.
            double start = Angle.ToRadians(startAngle.Degrees - 180);
            double end = Angle.ToRadians(endAngle.Degrees - 180);

            double span = end - start;
            
            bool convex = type == ArcType.CONVEX;
            // A convex arc goes the other way round the circle, covering the complementary span,
            // and the loop below steps with negative angle. Either way the last point lands on the
            // end angle.
            if (convex) span = 2 * Math.PI - span;

            double step = span / (numberOfPoints + 1);
            double current = start;

            // This is the centre's offset from the start point, chosen so that angle start maps to
            // (0,0).
            double dx = -R * Math.Cos(start);
            double dy = -R * Math.Sin(start);

            InterpolatedPoints = new List<Point2D>();
            relativeInterpolatedPoints = new List<Point2D>();

            MinPoint = new Point2D(0, 0);
            MaxPoint = new Point2D(0, 0);

            // Produces numberOfPoints+1 points, starting one step after the start point. Example:
            // R 10, angles 0° and 90°, not convex, 1 point gives span π/2 and step π/4. The
            // offsets are (2.93, -7.07) and (10, -10), and the length is 15.71.
            for (int i = 0; i < numberOfPoints + 1; i++)
            {
                if (!convex)
                    current += step;
                else
                    current -= step;

                double x = dx + R * Math.Cos(current);
                double y = dy + R * Math.Sin(current);
                Point2D relativePoint = new Point2D(x, y);
                
                // These are placeholder objects. Refresh overwrites their coordinates, so the list
                // and its elements keep their identity across refreshes.
                InterpolatedPoints.Add(new Point2D(0, 0));
                relativeInterpolatedPoints.Add(relativePoint);

            }

            ArcLenght = R * span;

            Refresh(startPoint);
        }

        /// <summary>
        /// Moves every point to position plus its offset, changing the existing Point2D objects so
        /// that anyone holding the list sees the new positions. It then rebuilds MinPoint and
        /// MaxPoint, seeding both from the first point.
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
                    // else-if is enough because, once seeded, Min ≤ Max, so one value cannot pass
                    // both tests.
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

        public Angle StartAngle { get; private set; }

        public Angle EndAngle { get; private set; }

        public Angle ArcAngle { get; private set; }

        public double Radius { get; private set; }

        public double ArcLenght { get; private set; }

        public ArcType TypeOfArc { get; protected set; }
    }
}
