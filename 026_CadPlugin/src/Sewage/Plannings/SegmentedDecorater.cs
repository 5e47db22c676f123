/*
 * Base for calculators that wrap another PipeCalculation and fit its pipe to whole segments of
 * SegmentLength. These lie between two end pieces, each StartEndSegmentLength long. The
 * two-argument constructor sets the end pieces to zero.
 */
using MyUtilities.Geometry;
using CadPlugin.PipeEntitiesJigs;

using CadPlugin.Sewage.Create;
using CadPlugin.Sewage.Create.Settings;

namespace CadPlugin.Sewage.Plannings
{   
    public abstract class SegmentedDecorater : PipeCalculation
    {
        public double SegmentLength { get; private set; }
        public double StartEndSegmentLength { get; private set; }
        public virtual PipeCalculation Calculation { get; private set; }

        public SegmentedDecorater(PipeCalculation calc, double segmentLength)
            : this(calc, segmentLength, 0) { }
        public SegmentedDecorater(PipeCalculation calc, double segmentLength, double startEndSegmentLength)
        {
            SegmentLength = segmentLength;
            StartEndSegmentLength = startEndSegmentLength;
            Calculation = calc;
        }

        /// <summary>
        /// Truncates, so (10 - 2 × 0.5) / 3 = 3.0 gives 3, and 3.9 also gives 3. The cast cuts
        /// toward zero, so a small negative value such as -0.5 gives 0.
        /// </summary>
        public static int GetLowerSegmentCount(double length, double segmentLength, double startEndSegmentsLength)
        {
            double numberOfSegmentsFloating = (length - startEndSegmentsLength * 2) / segmentLength;
            return (int)numberOfSegmentsFloating;
        }

        /// <summary>
        /// Rounds to the nearest count, with exactly .5 going down. With segments of 3 and end
        /// pieces of 0.5, length 11 gives 3.33 and so 3, while length 12 gives 3.67 and so 4.
        /// </summary>
        public static int GetNumberOfSegments(double length, double segmentLength, double startEndSegmentLength)
        {
            var usedLength = length - startEndSegmentLength * 2;
            double numberOfSegmentsFloating = usedLength / segmentLength;            
            int numberOfSegments = (int)numberOfSegmentsFloating;
            if(numberOfSegmentsFloating - numberOfSegments > 0.5)
                numberOfSegments++;
            return numberOfSegments;
        }
    }
}
