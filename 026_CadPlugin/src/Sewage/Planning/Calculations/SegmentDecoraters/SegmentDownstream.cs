/*
 * Snaps a downstream pipe to whole segment lengths. The wrapped calculation places the pipe first;
 * its vector is then replaced by one built from segment counts, and the end points are shifted to
 * match. The shaft data's min-slope and pipe-out-delta flags choose which SegmentedCalculator
 * method picks the length.
 */
using CadPlugin.Sewage.Create.Settings;
using MyUtilities.Geometry;
using CadPlugin.Sewage.Plannings;
using System.Diagnostics;
using System;
using CadPlugin.Sewage.Planning.Calculations;

namespace CadPlugin.Sewage.Planning.Calculations.SegmentDecoraters
{
    class SegmentDownstream : SegmentedDecorater
    {
        public SegmentDownstream(PipeCalculation calc, double segmentLength) : base(calc, segmentLength)
        {
        }

        public SegmentDownstream(PipeCalculation calc, double segmentLength, double startEndSegmentLength) : base(calc, segmentLength, startEndSegmentLength)
        {
        }

        public override void UpdatePosition(PipeShaftDataManager mgr, TerrainCalculator calc)
        {
            IPipeShaftData data = mgr.Data;
            Calculation.UpdatePosition(mgr, calc);

            var nonSegmentedPipe = Calculation.PipeVector;
            double pipeL = nonSegmentedPipe.Length;

            int segmentCount = GetLowerSegmentCount(pipeL, SegmentLength, StartEndSegmentLength);
            // The iterator starts at the count from GetLowerSegmentCount and one more; the
            // searches may step further out from there.
            var segmentedLengths = new SegmentedLengthIterator(SegmentLength, StartEndSegmentLength, segmentCount, segmentCount + 1);
            Vector3d newPipe;
            // Min slope alone keeps the pipe's own direction; every other flag combination,
            // including neither flag set, goes through the end shaft and throws without one.
            if (data.ApplyMinPipeSlope && !data.ApplyEndShaftPipeOutDelta)
            {
                newPipe = SegmentedCalculator.CalculatePointWithMinSlope(segmentedLengths, nonSegmentedPipe);
            }
            else
            {
                if (data.EndShaft == null)
                    throw new NotSupportedException("Fixed pipe out delta is supported only when end shaft exitst!");
                Point3d? newEndShaftPipeOut = null;
                // Depth below terrain handed to the calculators, reduced by the shaft's inner
                // slope drop.
                var paramDelta = data.EndShaft.MinPipeOutDelta - data.EndShaft.InnerSlopeDeltaH;
                var centralChamberRadius = data.EndShaft != null ? data.EndShaft.Radius : 0;
                if (!data.ApplyMinPipeSlope)
                    newEndShaftPipeOut = SegmentedCalculator.CalculatePointWithMinDelta(segmentedLengths, nonSegmentedPipe, Calculation.StartPointOffset, calc, paramDelta, centralChamberRadius);
                else
                    newEndShaftPipeOut = SegmentedCalculator.CalculatePointWithMinSlopeAndDeltaDownstream(segmentedLengths, nonSegmentedPipe, Calculation.StartPointOffset, calc, mgr.Data.MinPipeSlope, paramDelta, centralChamberRadius);

                // A null result from the downstream calculator makes .Value throw
                // InvalidOperationException.
                newPipe = Calculation.StartPointOffset.GetVectorTo(newEndShaftPipeOut.Value);
            }
            var newEndPointOffSet = Calculation.StartPointOffset.Add(newPipe);
            // EndPoint moves by the same vector as the offset end point, so the two keep the
            // relative position the wrapped calculation gave them.
            var diff = Calculation.EndPointOffset.GetVectorTo(newEndPointOffSet);

            PipeVector = newPipe;
            StartPoint = Calculation.StartPoint;
            StartPointOffset = Calculation.StartPointOffset;
            EndPoint = Calculation.EndPoint.Add(diff);
            EndPointOffset = newEndPointOffSet;

            Debug.WriteLine($"end: {EndPoint}");
        }
    }
}
