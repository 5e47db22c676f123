/*
 * Searches a series of candidate pipe lengths for the result whose plan length lands nearest a
 * reference length. Search first grows the SegmentedLengthIterator's maximum one segment at a
 * time. It keeps the best candidate below the reference and stops once the candidates above it
 * start moving away. Only when nothing fell below the reference does it shrink the minimum
 * instead. The private side flags and closest lengths carry state from Search to GetFinalPoint, so
 * GetFinalPoint must run after Search on the same instance.
 */
using System;

namespace CadPlugin.Sewage.Planning.Calculations
{
    public class ClosestPointFinder<T>
    {
        /// <summary>
        /// Set once any candidate fell on that side, even while the matching Found property is
        /// still false; GetFinalPoint relies on these flags, not on the Found properties.
        /// </summary>
        private bool rightSideSet = false;
        private bool leftSideSet = false;
        /// <summary>
        /// Plan lengths of the stored left and right candidates, meaningful only once the matching
        /// side flag is set.
        /// </summary>
        private double closestRightLength;
        private double closestLeftLength;

        public SearchPointParams<T> LeftPointParams { get; private set; }
        public SearchPointParams<T> RightPointParams { get; private set; }
        public bool LeftPointFound { get; private set; }
        public bool RightPointFound { get; private set; }
        public bool IsFinished { get => LeftPointFound && RightPointFound; }


        /// <summary>
        /// Returns the stored candidate whose length is nearer referenceLength, with ties going to
        /// the right one. E.g. reference 10 with left 9.5 and right 10.4 compares 0.5 against 0.4,
        /// so the right candidate wins. With only one side set, that side is returned.
        /// </summary>
        public SearchPointParams<T> GetFinalPoint(double referenceLength)
        {
            // Neither side set means every tried length gave no point; this throws instead of
            // returning SearchPointParams.Null.
            if (!leftSideSet && !rightSideSet)
                throw new NullReferenceException("Closest point does not exist!");

            SearchPointParams<T> result;
            if (leftSideSet && rightSideSet)
            {

                if (Math.Abs(closestLeftLength - referenceLength) < Math.Abs(closestRightLength - referenceLength))
                    result = LeftPointParams;
                else result = RightPointParams;
            }
            else
            {
                if (leftSideSet) result = LeftPointParams;
                else result = RightPointParams;
            }

            return result;
        }

        /// <summary>
        /// calculate maps a pipe length to a candidate; a result with PointExists false counts as a
        /// miss, and hits are compared by Length2D.
        /// </summary>
        public void Search(Func<double, SearchPointParams<T>> calculate, double referenceLength, SegmentedLengthIterator lengths)
        {
            // Failed tries add a segment until some point has been found; after that they end
            // the growth. If lengthening never gives a point, or lengths never pass the
            // reference, this loop does not end.
            while (true)
            {
                var maxLength = lengths.MaxLength;
                var res = calculate(maxLength);
                var lengthXY = res.Length2D;
                if (!res.PointExists)
                {
                    if (leftSideSet || rightSideSet)
                        break;
                    lengths.IncreaseMaxSegments();
                    continue;
                }
                else if (lengthXY < referenceLength)
                {
                    // Below the reference the longest candidate is kept, being the nearest from
                    // below.
                    if (!leftSideSet || lengthXY > closestLeftLength)
                    {
                        closestLeftLength = lengthXY;
                        this.LeftPointParams = res;
                        LeftPointFound = true;
                    }

                    leftSideSet = true;
                }
                else
                {
                    if (!rightSideSet)
                    {
                        closestRightLength = lengthXY;
                        this.RightPointParams = res;
                    }
                    else
                    {
                        // A candidate longer than the stored right one fixes the stored one as
                        // final. E.g. with reference 10, plan lengths 10.6 then 10.3 replace each
                        // other, and a following 10.8 ends the loop with 10.3 kept.
                        if (lengthXY > closestRightLength)
                        {
                            RightPointFound = true;
                            break;
                        }

                        closestRightLength = lengthXY;
                        this.RightPointParams = res;
                    }
                    rightSideSet = true;
                }

                lengths.IncreaseMaxSegments();
            }

            // The shrinking phase runs only when nothing landed below the reference; it lowers the
            // minimum segment count until the count drops below one.
            if (!leftSideSet)
            {
                while (true)
                {
                    var minLength = lengths.MinLength;
                    var res = calculate(minLength);
                    var lengthXY = res.Length2D;
                    if (!res.PointExists)
                    {
                        // A miss tries the next shorter length; the loop ends once the count can
                        // no longer drop.
                        if (!lengths.DecreaseMinSegments())
                            break;
                        continue;
                    }
                    if (lengthXY > referenceLength)
                    {
                        // Above the reference the shortest candidate is kept, being the nearest
                        // from above.
                        if (!rightSideSet || lengthXY < closestRightLength)
                        {
                            closestRightLength = lengthXY;
                            this.RightPointParams = res;
                            RightPointFound = true;
                        }

                        rightSideSet = true;
                    }
                    else
                    {
                        // The first candidate at or below the reference is stored; a later shorter
                        // one only ends the loop and never replaces it.
                        if (!leftSideSet)
                        {
                            closestLeftLength = lengthXY;
                            this.LeftPointParams = res;
                        }
                        else if (lengthXY < closestLeftLength)
                        {
                            LeftPointFound = true;
                            break;
                        }

                        leftSideSet = true;
                    }
                    if (!lengths.DecreaseMinSegments())
                        break;
                }

                // A left candidate found in this phase is marked found however the loop ended.
                if (leftSideSet)
                    LeftPointFound = true;
            }
        }
    }

    /// <summary>
    /// Candidate lengths are a whole number of segments plus two end pieces, SegmentLength * count
    /// + 2 * StartEndSegmentLength; the minimum count steps down and the maximum steps up
    /// independently.
    /// </summary>
    public class SegmentedLengthIterator
    {
        private double SegmentLength;
        private double StartEndSegmentLength;
        private double MinSegmentCount;
        private double MaxSegmentCount;
        public double MinLength { get; private set; }
        public bool MinLengthValid { get => MinSegmentCount > 0; }
        public double MaxLength { get; private set; }

        public SegmentedLengthIterator(double segmentLength, double startEndSegmentLength, int minSegments, int maxSegments)
        {
            this.SegmentLength = segmentLength;
            this.StartEndSegmentLength = startEndSegmentLength;
            this.MinSegmentCount = minSegments;
            this.MaxSegmentCount = maxSegments;
            // Stepping each count one way and back through the step methods leaves it as given
            // while computing its length. E.g. segment 1.0, end pieces 0.5 and counts 3 and 4 give
            // MinLength 4.0 and MaxLength 5.0.
            MinSegmentCount++;
            DecreaseMinSegments();
            MaxSegmentCount--;
            IncreaseMaxSegments();
        }

        public bool DecreaseMinSegments()
        {
            MinSegmentCount--;
            // Below one segment, MinLength stays 0 and false is returned; MinLengthValid reports
            // the same state.
            MinLength = 0;
            if (MinSegmentCount < 1)
                return false;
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
