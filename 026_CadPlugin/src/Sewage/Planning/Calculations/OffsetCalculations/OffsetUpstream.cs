/*
 * Lays out a pipe planned against the flow, keeping the end point and working back to the start.
 * When a start shaft exists, the start height is first set to the shaft's pipe-out depth below the
 * terrain. The start is then rotated so the turn from the previous pipe is a whole number of angle
 * steps. The XY run between the offsets is given a slope as in the downstream case. The points are
 * built backwards from the end and finally shifted together in Z so that StartPoint sits at the
 * start height.
 */
using CadPlugin.Sewage.Plannings;
using MyUtilities.Geometry;
using System.Linq;
using MyUtilities.Helpers;

namespace CadPlugin.Sewage.Planning.Calculations.OffsetCalculations
{
    class OffsetUpstream : OffsetCalculator
    {
        public OffsetUpstream(double startOffset, double endOffset)
            : base(startOffset, endOffset) { }

        /// <summary>
        /// Both the previous direction and the new one are reversed, so the angle is measured
        /// looking upstream. The end stays fixed, and start is rotated about it around the Z axis
        /// by the gap to the nearest whole number of AngleStepDeg, with halves rounding to even.
        /// </summary>
        protected override void AdjustAngleStep(PipeShaftDataManager mgr, ref Point3d start, ref Point3d end)
        {
            if (mgr.Data.Pipe.AngleSteppingUsed && mgr.PreviousDataExists)
            {
                if (mgr.Data.Pipe.AngleSteppingUsed && mgr.PreviousDataExists)
                {
                    var prev = mgr.DataHistory.Last().Pipe.Direction;

                    prev = prev.Negate();
                    var direction = start.GetVectorTo(end);
                    direction = direction.Negate();

                    var angle = prev.GetAngleDegXY(direction);
                    var multiplier = (int)System.Math.Round(angle / mgr.Data.Pipe.AngleStepDeg);
                    var degs = mgr.Data.Pipe.AngleStepDeg * multiplier;

                    var changeDegs = degs - angle;
                    
                    direction = Matrix3d.CreateRotation(new Vector3d(0, 0, 1), changeDegs).Transform(direction);                    
                    start = end.Add(direction);
                }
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

            // With a start shaft, the start height becomes the terrain height at that XY point
            // minus the shaft's MinPipeOutDelta. Without one, data.StartPoint keeps its own Z.
            if(data.StartShaft != null)
            {
                var height = terrainCalc.GetHeight(start.GetAs2d());
                height -= data.StartShaft.MinPipeOutDelta;
                start = start.GetAs2d().GetWithHeight(height);
            }

            var end = data.EndPoint;
 
            AdjustAngleStep(mgr, ref start, ref end);
            
            var sourceStart = new Point2d(start.X, start.Y);
            var sourceEnd = new Point2d(end.X, end.Y);

            var xyPlaneVector = sourceStart.GetVectorTo(sourceEnd);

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

            if(line1Length < StartOffset + EndOffset)
            {
                line1vector = unit.Multiply(StartOffset + EndOffset);
            }


            var slope = data.MinPipeSlope;

            // Unlike the downstream case, the end height comes from the stored
            // EndShaft.TerrainHeight rather than from the terrain calculator. EndShaft is read
            // here, so it must be set whenever this flag is on.
            if (data.ApplyEndShaftPipeOutDelta)
            {
                var offsetEnd = line1start.Add(line1vector);
                var pipeOutDelta = data.EndShaft.MinPipeOutDelta;
                var endTerrainHeight = data.EndShaft.TerrainHeight; 
                var deltaH = start.Z - (endTerrainHeight - pipeOutDelta + data.EndShaft.InnerSlopeDeltaH);
                slope = MyUtilities.Helpers.Calculations.GetSlope(new Vector3d(line1vector.X, line1vector.Y, -deltaH));
            }

            if (data.ApplyMinPipeSlope)
            {
                if (slope < data.MinPipeSlope)
                    slope = data.MinPipeSlope;
            }

            var pipeVector = GetVectorWithSlope(line1vector, slope);

            PipeVector = pipeVector;

            // The points are chained back from the end: the end itself, then one EndOffset back,
            // then one pipe vector back, then one StartOffset back.
            EndPoint = end;
            EndPointOffset = EndPoint.Add(unit.Negate().Multiply(EndOffset).GetAs3d());
            StartPointOffset = EndPointOffset.Add(PipeVector.Negate());
            StartPoint = StartPointOffset.Add(unit.Negate().Multiply(StartOffset).GetAs3d());

            // The whole chain is shifted only in Z, by the gap between the wanted start height and
            // the computed StartPoint. Suppose the offset steps add no height and the pipe drops
            // 1.5 from an end at 98: StartPoint lands at 99.5. With start.Z at 100, every point
            // then moves up 0.5, so the end finishes at 98.5.
            var deltaX = 0;
            var deltaY = 0;
            var deltaZ = start.Z - StartPoint.Z;
            var offset = new Vector3d(deltaX, deltaY, deltaZ);
            EndPoint = EndPoint.Add(offset);
            EndPointOffset = EndPointOffset.Add(offset);
            StartPoint = StartPoint.Add(offset);
            StartPointOffset = StartPointOffset.Add(offset);
        }
    }
}
