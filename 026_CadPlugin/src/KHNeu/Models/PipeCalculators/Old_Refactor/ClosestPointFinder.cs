/*
 * Finds the generated point whose horizontal length lies closest to a reference length. Search
 * keeps asking a caller-supplied calculate delegate for a point at a length taken from a
 * SegmentedLengthIterator. It first grows the maximum segment count, and if no result fell below
 * the reference it then shrinks the minimum count. Results below the reference are kept as the
 * left side and results at or above it as the right side, each in a SearchPointParams<T>.
 * GetFinalPoint is called after Search and returns whichever side lies nearer the reference;
 * Line2dParameters is a separate slope-intercept line helper.
 */
using System;

namespace CadPlugin.KHNeu.Models.PipeCalculators.Old_Refactor
{
    /// <summary>
    /// Line y = K*x + N; for example K = 2 and N = 1 give GetY(3) = 7.
    /// </summary>
    public class Line2dParameters
    {
        public double K { get; private set; }
        public double N { get; private set; }

        public Line2dParameters(double k, double n)
        {
            K = k;
            N = n;
        }

        public Line2dParameters(MyUtilities.Geometry.Point2d p1, MyUtilities.Geometry.Point2d p2)
        {
            double dx = p2.X - p1.X;
            // Points whose X values differ by less than 0.001 are treated as vertical: K becomes
            // double.MaxValue and N stores the shared X rather than a Y intercept.
            if (DoubleHelper.AreEqual(dx, 0.0, 0.001))
            {
                K = double.MaxValue;
                N = p1.X;
            }
            else
            {
                // Example: (1,2) and (3,6) give K = 4/2 = 2 and N = 2 - 1*2 = 0.
                K = (p2.Y - p1.Y) / (p2.X - p1.X);
                N = p1.Y - p1.X * K;
            }
        }

        public double GetY(double x) => K * x + N;

        /// <summary>
        /// Shifts the line vertically by val and leaves the slope unchanged.
        /// </summary>
        public void MoveY(double val) => N += val;
    }

    /// <summary>
    /// Result of one calculate call: the point found and the length it belongs to.
    /// </summary>
    public struct SearchPointParams<T>
    {
        public bool PointExists { get; private set; }
        public T Point { get; private set; }
        public T ExtraPoint { get; set; }
        public double AssociatedLength { get; private set; }
        public double Length2D { get; set; }

        /// <summary>
        /// Only this constructor sets PointExists to true. Length2D starts equal to the given
        /// length, and the caller may overwrite it with the point's horizontal length, which is the
        /// value Search compares.
        /// </summary>
        public SearchPointParams(T point, double length)
        {
            PointExists = true;
            Point = point;
            AssociatedLength = length;
            ExtraPoint = default!;
            Length2D = AssociatedLength;
        }

        /// <summary>
        /// The default value has PointExists false and marks that no point was found.
        /// </summary>
        public static SearchPointParams<T> Null = default!;
    }

    public class ClosestPointFinder<T>
    {
        /// <summary>
        /// These flags record that a point has been seen on that side at all. The Found properties
        /// are set by stricter rules inside Search.
        /// </summary>
        private bool rightSideSet;
        private bool leftSideSet;
        /// <summary>
        /// Length2D of the point currently kept for each side; it means something only while the
        /// matching side flag is true.
        /// </summary>
        private double closestRightLength;
        private double closestLeftLength;

        public SearchPointParams<T> LeftPointParams { get; private set; }
        public SearchPointParams<T> RightPointParams { get; private set; }
        public bool LeftPointFound { get; private set; }
        public bool RightPointFound { get; private set; }
        public bool IsFinished => LeftPointFound && RightPointFound;

        /// <summary>
        /// Returns the side whose stored length is nearer referenceLength, and a tie goes to the
        /// right side; if only one side exists, that side is returned. Example: reference 10, left
        /// 9.5 and right 10.2 give differences 0.5 and 0.2, so the right point wins.
        /// </summary>
        public SearchPointParams<T> GetFinalPoint(double referenceLength)
        {
            // Reached when Search saw no point on either side, or has not been called.
            if (!leftSideSet && !rightSideSet)
                throw new NullReferenceException("Closest point does not exist!");

            SearchPointParams<T> result;
            if (leftSideSet && rightSideSet)
            {
                if (Math.Abs(closestLeftLength - referenceLength) <
                    Math.Abs(closestRightLength - referenceLength))
                    result = LeftPointParams;
                else
                    result = RightPointParams;
            }
            else
            {
                result = leftSideSet ? LeftPointParams : RightPointParams;
            }

            return result;
        }

        public void Search(Func<double, SearchPointParams<T>> calculate,
            double referenceLength, SegmentedLengthIterator lengths)
        {
            // Growing phase: each pass asks for the current maximum length and then adds one
            // segment.
            while (true)
            {
                double length = lengths.MaxLength;
                var pointParams = calculate(length);
                // Comparisons use the point's own horizontal length, not the length that was
                // requested.
                length = pointParams.Length2D;

                if (!pointParams.PointExists)
                {
                    // A missing point grows the range until some point has been found; after that
                    // it ends the growth. If calculate never finds a point, the loop does not end.
                    if (leftSideSet || rightSideSet)
                        break;
                    lengths.IncreaseMaxSegments();
                    continue;
                }

                if (length < referenceLength)
                {
                    // Below the reference the largest length so far is kept, so the left point
                    // moves toward the reference.
                    if (!leftSideSet || length > closestLeftLength)
                    {
                        closestLeftLength = length;
                        LeftPointParams = pointParams;
                        LeftPointFound = true;
                    }
                    leftSideSet = true;
                }
                else
                {
                    if (!rightSideSet)
                    {
                        closestRightLength = length;
                        RightPointParams = pointParams;
                    }
                    else
                    {
                        // Above the reference a smaller length replaces the stored one. The first
                        // length that grows again means the stored right point was the minimum, so
                        // the search stops and keeps it. Example: 12, then 11, then 11.5 stops
                        // with 11.
                        if (length > closestRightLength)
                        {
                            RightPointFound = true;
                            break;
                        }
                        closestRightLength = length;
                        RightPointParams = pointParams;
                    }
                    rightSideSet = true;
                }
                lengths.IncreaseMaxSegments();
            }

            // Shrinking phase, run only when the growing phase found no length below the
            // reference.
            if (!leftSideSet)
            {
                while (true)
                {
                    double length = lengths.MinLength;
                    var pointParams = calculate(length);
                    length = pointParams.Length2D;

                    if (!pointParams.PointExists)
                    {
                        // Stops when the iterator can no longer lower the minimum count.
                        if (!lengths.DecreaseMinSegments())
                            break;
                        continue;
                    }

                    if (length > referenceLength)
                    {
                        // Above the reference this phase keeps the smallest length.
                        if (!rightSideSet || length < closestRightLength)
                        {
                            closestRightLength = length;
                            RightPointParams = pointParams;
                            RightPointFound = true;
                        }
                        rightSideSet = true;
                    }
                    else
                    {
                        // The first length at or below the reference is stored. A later smaller
                        // length ends the search without replacing it, and a later equal or larger
                        // one is ignored.
                        if (!leftSideSet)
                        {
                            closestLeftLength = length;
                            LeftPointParams = pointParams;
                        }
                        else if (length < closestLeftLength)
                        {
                            LeftPointFound = true;
                            break;
                        }
                        leftSideSet = true;
                    }
                    if (!lengths.DecreaseMinSegments())
                        break;
                }

                // Any left point stored in this phase counts as found, even when the iterator ran
                // out before the break.
                if (leftSideSet)
                    LeftPointFound = true;
            }
        }
    }
}
