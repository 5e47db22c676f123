/*
 * Snaps a pipe's length to a whole number of segments: one start and one end segment of
 * StartEndSegmentLength each, plus a count of SegmentLength pieces in the middle. The downstream
 * and upstream subclasses both take their first count from GetSegmentCount. With a minimum slope
 * and no minimum delta they keep the pipe's 3D direction and change only its length. Otherwise
 * they pass a SegmentedLengthIterator to the SegmentedCalculatorDownstream or
 * SegmentedCalculatorUpstream helpers, which return an end point. Both return the adjusted pipe
 * vector from pipeStart.
 */
using CadPlugin.KHNeu.Models.PipeCalculators.Old_Refactor;
using CadPlugin.KHNeu.Models.TerrainHeights;
using CadPlugin.KHNeu.Views.UserControls.PipeModels;
using CadPlugin.KHNeu.Views.UserControls.ShaftModels;
using MyUtilities.Geometry;
using SewageUtilities.Helpers;

namespace CadPlugin.KHNeu.Models.PipeCalculators
{
    public abstract class PipeCalculatorSegment
    {
        /// <summary>
        /// Counts the middle segments that fit once the start and end segments are removed from the
        /// 3D length, truncated toward zero. Example: length 10, StartEndSegmentLength 1 and
        /// SegmentLength 3 give (10 - 2) / 3 = 2.67, so 2. A pipe shorter than the two end segments
        /// can give 0 or a negative count.
        /// </summary>
        protected int GetSegmentCount(Vector3d pipeVector, PipeModel model)
        {
            double length = pipeVector.Length;
            double segments = (length - model.StartEndSegmentLength * 2) / model.SegmentLength;
            return (int)segments;
        }
    }

    public class PipeCalculatorSegmentDownstream : PipeCalculatorSegment
    {
        public Vector3d AdjustForSegment(
            Point3d pipeStart,
            Vector3d nonSegmentedPipeVector,
            ShaftModel shaft1,
            PipeModel pipeModel,
            ShaftModel shaft2,
            ITerrainHeight terrainCalc)
        {
            // Rejects a zero or near-zero segment length before GetSegmentCount divides by it.
            if (pipeModel.SegmentLength < 0.001)
                throw new System.NotSupportedException("Pipe segment can't be 0!");

            Vector3d pipeVector = nonSegmentedPipeVector;
            int segmentCount = GetSegmentCount(pipeVector, pipeModel);

            // Only a minimum slope without a minimum delta keeps the direction. Every other
            // combination asks a helper for the end point, and the helper is chosen by whether a
            // minimum slope applies.
            if (pipeModel.UseMinSlope && !shaft2.UseMinDelta)
            {
                pipeVector = ApplySegmentAndKeepSlope(pipeVector, pipeModel, ref segmentCount);
            }
            else
            {
                Point3d nextPoint;
                if (!pipeModel.UseMinSlope)
                    nextPoint = calculatePointWithMinDelta_old(pipeVector, pipeStart, pipeModel,
                        shaft2, segmentCount, terrainCalc);
                else
                    nextPoint = calculatePointWithMinSlopeDelta_old(pipeVector, pipeStart, pipeModel,
                        shaft2, segmentCount, terrainCalc);

                pipeVector = pipeStart.GetVectorTo(nextPoint);
            }

            return pipeVector;
        }

        /// <summary>
        /// Chooses between n and n + 1 middle segments by which candidate's horizontal projection
        /// is nearer the pipe's horizontal length; a tie takes the longer one. Example:
        /// StartEndSegmentLength 1, SegmentLength 3 and n = 2 give 8 and 11. For a nearly flat pipe
        /// of 9.4 the gaps are 1.4 and 1.6, so 8 is used. Scaling the 3D unit vector keeps the
        /// original slope.
        /// </summary>
        private Vector3d ApplySegmentAndKeepSlope(Vector3d pipeVector, PipeModel model, ref int segmentCount)
        {
            double length2d = pipeVector.GetAs2d().Length;
            Vector3d direction = pipeVector.GetUnitVector();
            double startEndLength = model.StartEndSegmentLength * 2;
            double shorterLength = startEndLength + segmentCount * model.SegmentLength;
            double longerLength = shorterLength + model.SegmentLength;
            double finalLength;
            // A count of 0 or less is raised to one segment so the pipe always has at least one middle
            // segment.
            if (segmentCount <= 0)
            {
                segmentCount = 1;
                finalLength = startEndLength + model.SegmentLength;
            }
            else
            {
                double shorterLength2d = (direction * shorterLength).GetAs2d().Length;
                double longerLength2d = (direction * longerLength).GetAs2d().Length;
                if (length2d - shorterLength2d < longerLength2d - length2d)
                {
                    finalLength = shorterLength;
                }
                else
                {
                    segmentCount++;
                    finalLength = longerLength;
                }
            }
            return direction * finalLength;
        }

        private Point3d calculatePointWithMinDelta_old(Vector3d nonSegmentedPipe, Point3d pipeStart,
            PipeModel pipe, ShaftModel shaft2, int segmentCount, ITerrainHeight terrain)
        {
            // The iterator gets the truncated count and the next higher count, and the helper gets
            // the end shaft's Delta and radius.
            var lengths = new SegmentedLengthIterator(pipe.SegmentLength, pipe.StartEndSegmentLength,
                segmentCount, segmentCount + 1);
            return SegmentedCalculatorDownstream.CalculatePointWithMinDelta(lengths, nonSegmentedPipe, pipeStart,
                terrain, shaft2.Delta, shaft2.Diameter / 2);
        }

        private Point3d calculatePointWithMinSlopeDelta_old(Vector3d nonSegmentedPipe, Point3d pipeStart,
            PipeModel pipe, ShaftModel shaft2, int segmentCount, ITerrainHeight terrain)
        {
            var lengths = new SegmentedLengthIterator(pipe.SegmentLength, pipe.StartEndSegmentLength,
                segmentCount, segmentCount + 1);
            // Passes the pipe's MinSlope and the end shaft's MinDelta and radius; Value unwraps
            // the helper's result.
            return SegmentedCalculatorDownstream.CalculatePointWithMinSlopeAndDeltaDownstream(lengths,
                nonSegmentedPipe, pipeStart, terrain, pipe.MinSlope, shaft2.MinDelta, shaft2.Diameter / 2).Value;
        }
    }

    public class PipeCalculatorSegmentUpstream : PipeCalculatorSegment
    {
        /// <summary>
        /// Makes the same choice as the downstream version, but the end point comes from
        /// SegmentedCalculatorUpstream.
        /// </summary>
        public Vector3d AdjustForSegment(
            Point3d pipeStart,
            Vector3d nonSegmentedPipeVector,
            ShaftModel shaft1,
            PipeModel pipeModel,
            ShaftModel shaft2,
            ITerrainHeight terrainCalc)
        {
            if (pipeModel.SegmentLength < 0.001)
                throw new System.NotSupportedException("Pipe segment can't be 0!");

            Vector3d pipeVector = nonSegmentedPipeVector;
            int segmentCount = GetSegmentCount(pipeVector, pipeModel);

            if (pipeModel.UseMinSlope && !shaft2.UseMinDelta)
            {
                pipeVector = ApplySegmentAndKeepSlope(pipeVector, pipeModel, ref segmentCount);
            }
            else
            {
                Point3d nextPoint;
                if (!pipeModel.UseMinSlope)
                    nextPoint = calculatePointWithMinDelta_old(pipeVector, pipeStart, pipeModel,
                        shaft2, segmentCount, terrainCalc);
                else
                    nextPoint = calculatePointWithMinSlopeDelta_old(pipeVector, pipeStart, pipeModel,
                        shaft2, segmentCount, terrainCalc);

                pipeVector = pipeStart.GetVectorTo(nextPoint);
            }

            return pipeVector;
        }

        private Vector3d ApplySegmentAndKeepSlope(Vector3d pipeVector, PipeModel model, ref int segmentCount)
        {
            double length2d = pipeVector.GetAs2d().Length;
            Vector3d direction = pipeVector.GetUnitVector();
            double startEndLength = model.StartEndSegmentLength * 2;
            double shorterLength = startEndLength + segmentCount * model.SegmentLength;
            double longerLength = shorterLength + model.SegmentLength;
            double finalLength;
            // As in the downstream copy, a count of 0 or less becomes a single middle segment.
            if (segmentCount <= 0)
            {
                segmentCount = 1;
                finalLength = startEndLength + model.SegmentLength;
            }
            else
            {
                double shorterLength2d = (direction * shorterLength).GetAs2d().Length;
                double longerLength2d = (direction * longerLength).GetAs2d().Length;
                // The nearer horizontal projection wins, and a tie adds the extra segment.
                if (length2d - shorterLength2d < longerLength2d - length2d)
                {
                    finalLength = shorterLength;
                }
                else
                {
                    segmentCount++;
                    finalLength = longerLength;
                }
            }
            return direction * finalLength;
        }

        private Point3d calculatePointWithMinDelta_old(Vector3d nonSegmentedPipe, Point3d pipeStart,
            PipeModel pipe, ShaftModel shaft2, int segmentCount, ITerrainHeight terrain)
        {
            var lengths = new SegmentedLengthIterator(pipe.SegmentLength, pipe.StartEndSegmentLength,
                segmentCount, segmentCount + 1);
            return SegmentedCalculatorUpstream.CalculatePointWithMinDelta(lengths, nonSegmentedPipe, pipeStart,
                terrain, shaft2.Delta, shaft2.Diameter / 2);
        }

        private Point3d calculatePointWithMinSlopeDelta_old(Vector3d nonSegmentedPipe, Point3d pipePoint1,
            PipeModel pipe, ShaftModel shaft2, int segmentCount, ITerrainHeight terrain)
        {
            var lengths = new SegmentedLengthIterator(pipe.SegmentLength, pipe.StartEndSegmentLength,
                segmentCount, segmentCount + 1);
            // The upstream helper takes two extra zero arguments besides those the downstream call
            // passes.
            return SegmentedCalculatorUpstream.CalculatePointWithMinSlopeAndDelta(lengths, nonSegmentedPipe,
                pipePoint1, 0, terrain, pipe.MinSlope, shaft2.MinDelta, shaft2.Diameter / 2, 0).Value;
        }
    }
}
