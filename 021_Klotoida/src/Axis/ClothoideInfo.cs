using System;
using Teigha.Geometry;

namespace Utility
{
    /// <summary>
    /// Marked for serialization; the public fields are the whole state, so renaming one changes the
    /// stored form.
    /// </summary>
    [Serializable]
    public class ClothoideInfo
    {
        public double A;
        public double R;
        public double L;
        public double Tau;

        public Point2d startPoint;
        public Point2d endPoint;

        public ClothoideInfo(double A, double R, double L, double Tau, Point2d startPoint, Point2d endPoint)
        {
            this.A = A;
            this.R = R;
            this.L = L;
            this.Tau = Tau;
            this.startPoint = startPoint;
            this.endPoint = endPoint;
        }
    }
}
