/*
 * Mutable 2D point with value equality on exact X and Y, plus distance, slope and addition
 * helpers.
 */
using System;

namespace Format066Holder
{
    public class Point2D
    {
        public virtual double X { get; set; }
        public virtual double Y { get; set; }

        public virtual double DistanceToPoint(Point2D point)
        {
            double x1 = X - point.X;
            double y1 = Y - point.Y;
            double off2 = x1 * x1 + y1 * y1;
            double off = Math.Sqrt(off2);
            return off;
        }

        /// <summary>
        /// Passes a throwaway variable so that the length is discarded.
        /// </summary>
        public void SlopeToPoint(Point2D p, ref double slope)
        {
            double dummy = 0.0;
            SlopeToPoint(p, ref slope, ref dummy);
        }

        /// <summary>
        /// Slope is the angle from Math.Atan, within (-π/2, π/2], so opposite directions give the
        /// same angle: from the origin, (1,1) and (-1,-1) both give π/4. Zero dx, including p equal
        /// to this point, gives π/2; lenght receives the Euclidean distance.
        /// </summary>
        public void SlopeToPoint(Point2D p, ref double slope, ref double lenght)
        {
            double x1 = p.X - this.X;
            double y1 = p.Y - this.Y;
            if (x1 == 0.0)
                slope = Math.PI / 2.0;
            else
                slope = Math.Atan(y1 / x1);
            lenght = Math.Sqrt(x1 * x1 + y1 * y1);
        }

        public Point2D(Point2D point)
        {
            X = point.X;
            Y = point.Y;
        }

        public Point2D(double x, double y)
        {
            X = x;
            Y = y;
        }

        /// <summary>
        /// Sums the truncated coordinates, e.g. (1.9, 2.9) gives 1 + 2 = 3; equal points share a
        /// hash, but changing X or Y changes it.
        /// </summary>
        public override int GetHashCode()
        {
            return (int)this.X + (int)this.Y;
        }

        public override bool Equals(object obj)
        {
            Point2D other = obj as Point2D;
            if (other == null) return false;
            
            if (other.X == this.X && other.Y == this.Y)
                return true;
            return false;
        }

        public static Point2D operator +(Point2D p1, Point2D p2)
        {
            return new Point2D(p1.X + p2.X, p1.Y + p2.Y);
        }

        public override string ToString()
        {
            return "x = " + X.ToString() + " , y = " + Y.ToString();
        }

    }
}
