/*
 * Wraps another pipe calculation and, after it has run, resizes the pipe so its length is built
 * from whole segments. The downstream end offset is kept and the start is moved. The candidate
 * lengths come from a SegmentedLengthIterator set around the segment count that fits the wrapped
 * result. One of three SegmentedCalculator routines then picks the new point. Which one is used
 * depends on whether the minimum slope and the end shaft's pipe-out depth are applied. All inputs
 * are read from Calculation, so its UpdatePosition has to run first, as it does at the top of
 * UpdatePosition.
 */
using MyUtilities.Geometry;
using CadPlugin.Sewage.Plannings;
using System;
using System.Diagnostics;

namespace CadPlugin.Sewage.Planning.Calculations.SegmentDecoraters
{
    class SegmentUpstream : SegmentedDecorater
    {
        public SegmentUpstream(PipeCalculation calc, double segmentLength)
            : base(calc, segmentLength) { }

        public SegmentUpstream(PipeCalculation calc, double segmentLength, double startEndSegmentLength)
            : base(calc, segmentLength, startEndSegmentLength) { }

        public override void UpdatePosition(PipeShaftDataManager mgr, TerrainCalculator calc)
        {
            var data = mgr.Data;
            Calculation.UpdatePosition(mgr, calc);
            
            Point3d endPointOffset = Calculation.EndPointOffset;

            Vector3d pipeVector = Calculation.PipeVector;
            double pipeLength = pipeVector.Length;

            //snaps the pipe vector to segment points
            Vector3d pipeOutVector;
            Point3d newStartPointOffset;

            // This counts the whole segments that fit after the two start/end pieces. A pipe 10
            // long with segments of 3 and end pieces of 0.5 gives (10 - 1) / 3 = 3, so counts 3
            // and 4 are offered to the iterator.
            var lowerSegmentCount = GetLowerSegmentCount(pipeLength, SegmentLength, StartEndSegmentLength);
            var segmentIterator = new SegmentedLengthIterator(SegmentLength, StartEndSegmentLength, lowerSegmentCount, lowerSegmentCount + 1);

            // Minimum slope alone: the routine is given the downstream pipe vector, and its result
            // is negated so it points from the end offset back towards the start, like the other
            // branches.
            if (data.ApplyMinPipeSlope && !data.ApplyEndShaftPipeOutDelta)
            {
                pipeOutVector = SegmentedCalculator.CalculatePointWithMinSlope(segmentIterator, pipeVector);
                pipeOutVector = pipeOutVector.Negate();
            }
            else
            {
                // The other two branches work from the start shaft's pipe-out depth, so they throw
                // NotSupportedException when there is no start shaft.
                if (data.StartShaft == null)
                    throw new NotSupportedException("Fixed pipe out delta is supported only when start shaft exitst!");

                var shaft = data.StartShaft;

                Point3d? calculatedPoint = null;
                double pipeOutDelta = shaft.MinPipeOutDelta;
                double innerSlopeDeltaH = shaft?.Radius ?? 0;

                if (!data.ApplyMinPipeSlope)
                    calculatedPoint = SegmentedCalculator.CalculatePointWithMinDelta(segmentIterator,
                                                                 pipeVector.Negate(),
                                                                 Calculation.EndPointOffset,
                                                                 calc,
                                                                 pipeOutDelta,
                                                                 innerSlopeDeltaH);
                else
                {
                    // Reaching this line with ApplyMinPipeSlope set means
                    // ApplyEndShaftPipeOutDelta is set too, so the end shaft's depth counts
                    // whenever an end shaft exists. EndShaft.TerrainHeight is read just below, so
                    // the end shaft must exist.
                    double endPipeOutDelta = data.EndShaft != null && data.ApplyEndShaftPipeOutDelta ? data.EndShaft.MinPipeOutDelta : 0;

                    // endPointOffset is passed by reference, so this routine may move the end
                    // offset. The moved value is what the rest of the method uses.
                    calculatedPoint = SegmentedCalculator.CalculatePointWithMinSlopeAndDeltaUpstream(segmentIterator,
                                                                                 pipeVector.Negate(),
                                                                                 ref endPointOffset,
                                                                                 data.EndShaft.TerrainHeight,
                                                                                 calc,
                                                                                 mgr.Data.MinPipeSlope,
                                                                                 endPipeOutDelta,                                                                                  
                                                                                 pipeOutDelta,
                                                                                 innerSlopeDeltaH);
                }
                pipeOutVector = endPointOffset.GetVectorTo(calculatedPoint.Value);
            }

            newStartPointOffset = endPointOffset.Add(pipeOutVector);
            // StartPoint is moved by the same vector as StartPointOffset, so the gap of the start
            // offset is kept. EndPoint is taken unchanged from the wrapped calculation.
            var offsetVector = Calculation.StartPointOffset.GetVectorTo(newStartPointOffset);

            PipeVector = pipeOutVector.Negate();
            StartPoint = Calculation.StartPoint.Add(offsetVector);
            StartPointOffset = newStartPointOffset;
            EndPoint = Calculation.EndPoint;
            EndPointOffset = endPointOffset;
            // Debug.WriteLine is compiled in only for debug builds.
            Debug.WriteLine("start: " + StartPoint.ToString());
        }
    }
}
