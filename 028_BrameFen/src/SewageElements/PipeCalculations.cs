using CadPlugin.Sewage.Pipe3dProfiles;
using CadPlugin.SewageHelpers;

namespace BrameFen.SewageElements
{
    /// <summary>
    /// Logic for processing <see cref="Pipe"/> and <see cref="PipeSegment"/>
    /// </summary>
    internal class PipeCalculations
    {
        /// <summary>
        /// Gets the slope of the pipes.
        /// </summary>
        /// <param name="p">Pipe that should be transformed.</param>
        /// <returns>Slope in the <see cref="Pipe"/>.</returns>
        public double GetPipeSlopePercent(Pipe p)
        {
            return GetPipeSlope(p) * 100;
        }

        /// <summary>
        /// Get slope of the pipe.
        /// </summary>
        /// <param name="p"></param>
        /// <returns>Slope that is less then 1</returns>
        public double GetPipeSlope(Pipe p)
        {
            // A pipe with practically no plan length, such as a vertical one, reports
            // double.MaxValue instead of dividing by zero.
            if (p.Length2d < 0.00001)
                return double.MaxValue;
            else
            {
                // Positive when the pipe falls from start to end. Example: a 0.5 m drop over 50 m
                // gives 0.01, which is 1 percent.
                double slope = (p.Start.Z - p.End.Z) / p.Length2d;
                return slope;
            }
        }

        /// <summary>
        /// Adjust inner pipe segments
        /// </summary>
        /// <param name="p"></param>
        public void AdjustPipeSegments(Pipe p)
        {
        }
    }
}
