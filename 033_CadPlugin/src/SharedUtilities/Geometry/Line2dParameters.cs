/*
 * Holds a 2D line as slope K and offset N, meaning y = K·x + N, built from given values or from
 * two points. It can evaluate the line or shift it vertically.
 */
using MyUtilities.Geometry;

namespace SharedUtilities.Geometry
{
	public class Line2dParameters
	{
		public double K { get; private set; }
		public double N { get; private set; }

		public Line2dParameters(double k, double n)
		{
			K = k;
			N = n;
		}

        public Line2dParameters(Point2d p1, Point2d p2)
        {
            var deltaX = p2.X - p1.X;

            // A run under 0.001 counts as vertical: K becomes double.MaxValue and N holds the
            // shared x position rather than a y intercept.
            if (DoubleHelper.AreEqual(deltaX, 0, 0.001))
            {
                K = double.MaxValue;
                N = p1.X;
            }
            else
            {
                // For example, (0,1) and (2,5) give K = 4/2 = 2 and N = 1 - 0·2 = 1.
                K = (p2.Y - p1.Y) / (p2.X - p1.X);
                N = p1.Y - (p1.X * K);
            }
        }

		public double GetY(double x)
		{
			var y = K * x + N;
			return y;
		}

		public void MoveY(double val)
		{
			N = N + val;
		}
	}
}
