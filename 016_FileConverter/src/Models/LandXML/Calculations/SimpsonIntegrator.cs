namespace FileConverter.Models.LandXML.Calculations;

/// <summary>
/// Provides the Simpson algorithm for a definite integral.  Sample usage:
/// <code>
///   double x0 = 0.0, x1 = 2.0;
///   int maxlog2nintervals = 22;
///   int numFunctionEvals;
///   double estimatedError;
///   double integral;
///   double relativeError = 1e-8;
///   integral = SimpsonIntegrator.Integrate(x =&gt; 3*x*x, x0, x1, relativeError, maxlog2nintervals, out numFunctionEvals, out estimatedError);
/// </code>
/// </summary>
internal class SimpsonIntegrator
{
    /// <summary>Integrates the function func using Simpson's algorithm over the interval [a, b] to the indicated relative accuracy.</summary>
    /// <param name="f">The function (or, most generally, functional) to be integrated.</param>
    /// <param name="a">The start of the interval.</param>
    /// <param name="b">The end of the interval.</param>
    /// <param name="desiredRelativeError">Desired relative error.  If we detect convergence to less that desiredRelativeError between successive Simpson sums, we return early.</param>
    /// <returns>The approximate integral.</returns>
    public static double Integrate(Func<double, double> f, double a, double b, double desiredRelativeError)
    {
        int maxLog2NIntervals = 20;
        return SimpsonIntegrator.Integrate(f, a, b, desiredRelativeError, maxLog2NIntervals, out _, out _);
    }

    /// <summary>Integrates the function func using Simpson's algorithm over the interval [a, b] to the indicated relative accuracy.</summary>
    /// <param name="f">The function (or, most generally, functional) to be integrated.</param>
    /// <param name="a">The start of the interval.</param>
    /// <param name="b">The end of the interval.</param>
    /// <param name="relativeErrorTolerance">Desired relative error.  If we detect convergence to less that desiredRelativeError between successive Simpson sums, we return early.</param>
    /// <param name="log2MaxFunctionEvals">Log base 2 of the maximum number of times the func will be called.  For example, setting log2MaxFunctionEvals = 5 limits the iterator to 2^5 = 32 function evaluations.</param>
    /// <param name="functionEvalsUsed">An output parameter reporting the actual number of function evaluations made.</param>
    /// <param name="estimatedError">Also an output parameter, reporting the estimated error.</param>
    /// <returns>The approximate integral.</returns>
    public static double Integrate(Func<double, double> f, double a, double b, double relativeErrorTolerance, int log2MaxFunctionEvals, out int functionEvalsUsed, out double estimatedError)
    {
        // Romberg-style trapezoid refinement. fa accumulates weighted samples, and each pass
        // halves the spacing, adding only the new midpoints.
        double folda = 0.0;
        double foldb = 0.0;
        double foldx = 0.0;
        double foldintegral = 0.0;
        double fa = 0;
        functionEvalsUsed = 0;
        // Stays at MaxValue if the loop ends before any convergence check.
        estimatedError = double.MaxValue;

        for (int j = 0; j <= log2MaxFunctionEvals; ++j)
        {
            if (j == 0)
            {
                fa = f(a) + f(b);
                functionEvalsUsed = 2;
                folda = fa * 0.5 * (b - a);
                continue;
            }

            // jm new midpoints at level j. Example: j=1 gives 1 midpoint, j=3 gives 4, so the
            // total evaluations after level j are 2^j + 1.
            int jm = 1 << (j - 1);
            foldb = 0.0;
            double h = (b - a) / jm;
            double x = a + 0.5 * h;
            for (int k = 0; k < jm; ++k)
            {
                foldb += f(x + k * h);
            }
            functionEvalsUsed += jm;
            foldb *= 4.0;
            // Midpoints get weight 4. The previous level's midpoints change from weight 4 to 2,
            // which gives Simpson weights 1-4-2-4-1.
            fa += foldb - 0.5 * foldx;
            folda = fa * (b - a) / ((1 << j) * 3.0);
            // Convergence is tested only after a few refinements, so early coarse sums that agree
            // by chance do not stop the loop. With a zero previous integral the test passes only
            // on an exact match.
            if (j >= 5)
            {
                estimatedError = Math.Abs(folda - foldintegral);
                if (estimatedError <= relativeErrorTolerance * Math.Abs(foldintegral))
                {
                    return folda;
                }
            }
            foldx = foldb;
            foldintegral = folda;
        }

        // When the level limit is reached, the finest estimate is returned even if it has not
        // converged.
        return folda;
    }
}
