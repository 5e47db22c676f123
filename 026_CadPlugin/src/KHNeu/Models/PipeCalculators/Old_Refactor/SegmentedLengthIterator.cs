/*
 * Tracks the shortest and longest pipe lengths that can be built from a number of equal segments
 * plus one start and one end piece: SegmentLength × count + 2 × StartEndSegmentLength. The
 * constructor steps each count one past its input and back through DecreaseMinSegments and
 * IncreaseMaxSegments, so both lengths come from the same code. For example, segment 2, end pieces
 * 0.5 and three minimum segments give MinLength 7.
 */
namespace CadPlugin.KHNeu.Models.PipeCalculators.Old_Refactor
{
    public class SegmentedLengthIterator
    {
        private double SegmentLength;
        private double StartEndSegmentLength;

        private double MinSegmentCount;
        private double MaxSegmentCount;

        public double MinLength { get; private set; }
        public bool MinLengthValid => MinSegmentCount > 0;
        public double MaxLength { get; private set; }

        public SegmentedLengthIterator(double segmentLength, double startEndSegmentLength, int minSegments, int maxSegments)
        {
            SegmentLength = segmentLength;
            StartEndSegmentLength = startEndSegmentLength;
            MinSegmentCount = minSegments;
            MaxSegmentCount = maxSegments;

            MinSegmentCount += 1;
            DecreaseMinSegments();

            MaxSegmentCount -= 1;
            IncreaseMaxSegments();
        }

        public bool DecreaseMinSegments()
        {
            MinSegmentCount--;

            MinLength = 0;
            // Below one segment, MinLength stays 0 and the method returns false.
            if (MinSegmentCount < 1) return false;
            MinLength = SegmentLength * MinSegmentCount + 2 * StartEndSegmentLength;
            return true;
        }

        public void IncreaseMaxSegments()
        {
            MaxSegmentCount++;
            MaxLength = SegmentLength * MaxSegmentCount + 2 * StartEndSegmentLength;
        }
    }
}
