using Teigha.Geometry;

namespace CadPlugin.Clothoide
{
    class ClothoideParameters
    {
        public double R1 { get; }
        public double R2 { get; }
        public double A { get; }

        public double L1 { get; }
        public double L2 { get; }
        public Point2d Offset { get; }
        public double RotationL1 { get; }

        public ClothoideParameters(double r1, double r2, double a, Point2d offset, double rotationL1)
        {
            R1 = r1;
            R2 = r2;
            A = a;
            // From R·L = A², these are the arc lengths where the radius reaches R1 and R2. For
            // example, A=100 and R1=500 give L1=20. A zero start radius stands for an infinite
            // radius and gives L1=0; a zero end radius divides by zero.
            L1 = R1 == 0 ? 0 : A * A / R1;
            L2 = A * A / R2;
            Offset = offset;
            RotationL1 = rotationL1;
        }
    }
}
