/*
 * Serializable record for a curve between two circles. The constructor stores its inputs and
 * derives Tau from L1 and R1.
 */
using System;
using System.Runtime.CompilerServices;
using Teigha.Geometry;

namespace Klotoida.Axis
{
    [Serializable]
    public class EggClothoideInfo
    {
        public double R1;
        public double R2;
        public double D;
        public double A;
        public double L1;
        public double L2;

        public double Tau;

        public Point2d startPoint;
        public Point2d endPoint;
        /// <summary>
        /// Origin that EggClothoideEntity offsets every sampled point from; filled from the
        /// constructor's firstPoint.
        /// </summary>
        public Point2d firstClothPoint;

        public EggClothoideInfo(double R1, double R2, double L1, double L2, double A, double D, Point2d startPoint, Point2d endPoint, Point2d firstPoint)
        {
            this.R1 = R1;
            this.R2 = R2;
            this.L1 = L1;
            this.L2 = L2;
            this.A = A;
            this.D = D;

            // Example: L1 = 20 and R1 = 100 give Tau = 0.1.
            this.Tau = L1 / (2 * R1);
            this.startPoint = startPoint;
            this.endPoint = endPoint;
            firstClothPoint = firstPoint;
        }



    }
}
