/*
 * Solves the clothoid relations A² = R·L and Theta = L / (2R) for one of radius R, length L or
 * Theta when exactly two of the others are given. Each public method chooses its formula from
 * which nullable arguments are set. Where a formula would divide by a value below Epsilon
 * (negatives included), it returns 0 instead. Any other combination of arguments, including all
 * three or just one, throws NotSupportedException.
 */
using System;

namespace FileConverter.Clothoide
{
    internal static class ClothoideHelper
    {
        const double Epsilon = 0.0001;

        // R

        public static double GetR(double? A = null, double? L = null, double? Theta = null)
        {
            // Worked case: A = 100 and L = 50 give R = 10000 / 50 = 200. Theta = 0.125 together
            // with either L = 50 or A = 100 yields the same 200.
            if (A != null && L != null && Theta == null)
            {
                if (L < Epsilon) return 0.0;
                var r = GetR_AL(A.Value, L.Value);
                return r;
            }

            if (L != null && Theta != null && A == null)
            {
                if (Theta < Epsilon) return 0.0;
                var r = GetR_LTheta(L.Value, Theta.Value);
                return r;
            }

            if (A != null && Theta != null && L == null)
            {
                if (Theta < Epsilon) return 0.0;
                var r = GetR_ATheta(A.Value, Theta.Value);
                return r;
            }

            throw new NotSupportedException(
                "Provided combination of L, A, Theta is not allowed!");
        }

        private static double GetR_AL(double A, double L) => (A * A) / L;
        private static double GetR_LTheta(double L, double Theta) => L / (2.0 * Theta);
        private static double GetR_ATheta(double A, double Theta) => Math.Sqrt(A * A / (2.0 * Theta));


        // Theta

        public static double GetTheta(double? A = null, double? L = null, double? R = null)
        {
            // With L = 50 and R = 200, Theta is 50 / 400 = 0.125. Supplying A = 100 with either
            // value gives the same result, since all three branches are the same identities
            // rearranged.
            if (L != null && R != null && A == null)
            {
                if (R < Epsilon) return 0.0;
                var theta = GetTheta_LR(L.Value, R.Value);
                return theta;
            }

            if (L != null && A != null && R == null)
            {
                if (A < Epsilon) return 0.0;
                var theta = GetTheta_LA(L.Value, A.Value);
                return theta;
            }

            if (A != null && R != null && L == null)
            {
                if (R < Epsilon) return 0.0;
                var theta = GetTheta_AR(A.Value, R.Value);
                return theta;
            }

            throw new NotSupportedException(
                "Provided combination of A, L, R is not allowed!");
        }

        private static double GetTheta_LR(double L, double R) => L / (2.0 * R);
        private static double GetTheta_LA(double L, double A) => (L * L) / (2.0 * A * A);
        private static double GetTheta_AR(double A, double R) => (A * A) / (2.0 * R * R);

        // L

        public static double GetL(double? A = null, double? Theta = null, double? R = null)
        {
            // Inverse of GetR: A = 100 and R = 200 give L = 50, and R = 200 with Theta = 0.125
            // gives 2 · 200 · 0.125 = 50.
            if (A != null && R != null && Theta == null)
            {
                if (R < Epsilon) return 0.0;
                var l = GetL_AR(A.Value, R.Value);
                return l;
            }

            // These two branches have no Epsilon check; a Theta of 0 simply yields L = 0.
            if (R != null && Theta != null && A == null)
            {
                var l = GetL_RTheta(R.Value, Theta.Value);
                return l;
            }

            if (A != null && Theta != null && R == null)
            {
                var l = GetL_ATheta(A.Value, Theta.Value);
                return l;
            }

            throw new NotSupportedException(
                "Provided combination of A, L, R is not allowed!");
        }

        private static double GetL_AR(double A, double R) => (A * A) / R;
        private static double GetL_RTheta(double R, double Theta) => 2.0 * R * Theta;
        private static double GetL_ATheta(double A, double Theta) => Math.Sqrt(2.0 * Theta * A * A);
    }
}
