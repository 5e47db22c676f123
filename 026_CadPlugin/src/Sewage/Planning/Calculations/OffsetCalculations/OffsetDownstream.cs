/*
 * Lays out a pipe that runs downstream from a fixed start point. The end is first moved so the
 * turn from the previous pipe is a whole number of angle steps. The XY run is then shortened at
 * both ends by the start and end offsets and given a slope. The result becomes the offset and
 * outer points that the base class exposes. AdjustAngleStep has to run before the XY projection
 * because it moves end. The slope is MinPipeSlope, or is worked out from the end shaft's depth
 * below the terrain, and may then be raised to the minimum, depending on the data flags.
 */
using CadPlugin.Sewage.Plannings;
using MyUtilities.Geometry;
using System.Linq;
using MyUtilities.Helpers;

namespace CadPlugin.Sewage.Planning.Calculations.OffsetCalculations
{
    class OffsetDownstream : OffsetCalculator
    {
        public OffsetDownstream(double startOffset, double endOffset)
            : base(startOffset, endOffset) {  }

        /// <summary>
        /// Keeps start and rotates end about it around the Z axis by the gap between the measured
        /// XY angle to the previous pipe's direction and the nearest whole number of AngleStepDeg.
        /// Math.Round sends halves to the even number. With a step of 15, an angle of 22 gives
        /// multiplier 1 and a change of -7. An angle of 37.5 gives 2.5, which rounds to 2.
        /// </summary>
        protected override void AdjustAngleStep(PipeShaftDataManager mgr, ref Point3d start, ref Point3d end)
        {
            if (mgr.Data.Pipe.AngleSteppingUsed && mgr.PreviousDataExists)
            {
                var prev = mgr.DataHistory.Last().Pipe.Direction;

                var vector = start.GetVectorTo(end);

                var angle = prev.GetAngleDegXY(vector);
                var multiplier = (int)System.Math.Round(angle / mgr.Data.Pipe.AngleStepDeg);
                var degs = mgr.Data.Pipe.AngleStepDeg * multiplier;

                var changeDegs = degs - angle;

                vector = Matrix3d.CreateRotation(new Vector3d(0, 0, 1), changeDegs).Transform(vector);
                
                end = start.Add(vector);
            }
        }

        internal void AdjustAngle_Test(PipeShaftDataManager mgr, ref Point3d start, ref Point3d end)
        {
            AdjustAngleStep(mgr, ref start, ref end);
        }
        public override void UpdatePosition(PipeShaftDataManager mgr, TerrainCalculator terrainCalc)
        {
            var data = mgr.Data;
            var start = data.StartPoint;
            var end = data.EndPoint;
 
            AdjustAngleStep(mgr, ref start, ref end);

            var sourceStart = new Point2d(start.X, start.Y);
            var sourceEnd = new Point2d(end.X, end.Y);

            var xyPlaneVector = sourceStart.GetVectorTo(sourceEnd);

            // A start and end that coincide in XY would give no direction for the unit vector, so
            // a tiny run along X is used instead.
            if (xyPlaneVector.Length < 1e-6)
            {
                xyPlaneVector = new Vector2d(1e-6, 0);
                sourceEnd = sourceStart.Add(xyPlaneVector);
            }

            var initialLength = xyPlaneVector.Length;
            var unit = xyPlaneVector.GetUnitVector();

            // parallel lines
            var line1start = GetStartPoint(unit, sourceStart);
            var line1end = GetEndPoint(unit, sourceEnd);

            var line1vector = line1start.GetVectorTo(line1end);
            var line1Length = line1vector.Length;

            // If the offsets use up the run, the run between them is forced to StartOffset +
            // EndOffset in the same direction. For example, offsets of 1 and 1 on a run 3 long
            // leave 1, which becomes 2.
            if (line1Length < StartOffset + EndOffset)
            {
                line1vector = unit.Multiply(StartOffset + EndOffset);
            }

            var slope = data.MinPipeSlope;

            if (data.ApplyEndShaftPipeOutDelta)
            {
                var offsetEnd = line1start.Add(line1vector);
                var pipeOutDelta = data.EndShaft.MinPipeOutDelta;
                var endHeight = terrainCalc.GetHeight(sourceEnd); 
                // This is the drop needed to reach the terrain height at the end, less the end
                // shaft's pipe-out depth, plus its inner slope height. The negated drop becomes
                // the Z of the vector handed to GetSlope.
                var deltaH = start.Z - (endHeight - pipeOutDelta + data.EndShaft.InnerSlopeDeltaH);
                slope = MyUtilities.Helpers.Calculations.GetSlope(new Vector3d(line1vector.X, line1vector.Y, -deltaH));
            }

            if (data.ApplyMinPipeSlope)
            {
                if (slope < data.MinPipeSlope)
                    slope = data.MinPipeSlope;
            }

            var pipeVector = GetVectorWithSlope(line1vector, slope);

            PipeVector = pipeVector;

            // StartPoint keeps the adjusted start, and StartPointOffset keeps its height, so the
            // pipe descends from start.Z. EndPoint lies one EndOffset further on from
            // EndPointOffset, at the same height.
            StartPoint = start;
            StartPointOffset = new Point3d(line1start.X, line1start.Y, start.Z);
            EndPointOffset = StartPointOffset.Add(pipeVector);

            var line2Vector = unit.Multiply(EndOffset);
            EndPoint = EndPointOffset.Add(new Vector3d(line2Vector.X, line2Vector.Y, 0));
        }
    }
}
