/*
 * Places the next shaft and the pipe to it when a sewer line is drawn upstream. CalculateNextShaft
 * puts the picked point on the terrain and lets PipeCalculatorUpstream enforce a minimum length
 * and the angle step. It then picks the pipe end height from the slope and delta settings of the
 * pipe and end shaft, and writes pipe points and model values through a local applyPipe action.
 * With segments on, PipeCalculatorSegmentUpstream snaps the pipe vector again and everything is
 * written a second time.
 */
using CadPlugin.KHNeu.Models.PipeCalculators;
using CadPlugin.KHNeu.Models.TerrainHeights;
using CadPlugin.KHNeu.Views.UserControls.PipeModels;
using CadPlugin.KHNeu.Views.UserControls.ShaftModels;
using MyUtilities.Geometry;
using MyUtilities.Helpers;
using SewageUtilities.Helpers;
using System;

namespace CadPlugin.KHNeu.Models.SewageCalculators
{
    public class UpstreamCalculator : SewageCalculator
    {
        private PipeCalculatorSegmentUpstream segmentCalculator = new();

        public UpstreamCalculator() { }

        /// <summary>
        /// Makes a negative slope at least MinSlope percent steep. Example: MinSlope 0.5 gives
        /// 0.005, so a slope of -0.003 becomes -0.005, while -0.008 stays as it is.
        /// </summary>
        private void adjustMinSlope(PipeModel model, ref double slope)
        {
            if (model.UseMinSlope)
            {
                double setSlope = model.MinSlope / 100;
                if (setSlope > -slope)
                    slope = -setSlope;
            }
        }

        public override void CalculateNextShaft(ITerrainHeight terrainCalculator, DataHistory mgr,
            ShaftModel shaft1, PipeModel pipeModel, ShaftModel shaft2, Point3d nextPoint)
        {
            double terrainHeight = terrainCalculator.GetHeight(nextPoint);
            nextPoint = nextPoint.GetOnZ(terrainHeight);
            Point2d nextPoint2d = nextPoint.GetAs2d();
            bool pointAdjusted = false;

            PipeCalculatorUpstream pipeCalculator = new PipeCalculatorUpstream();
            pipeCalculator.Initialize(mgr.Shaft1.Center, mgr.Shaft1.Radius, mgr.Shaft2.Radius, nextPoint2d);
            // Either adjustment can move the point, so its terrain height is read again below.
            if (pipeCalculator.CheckLength(mgr.Shaft1.Center, ref nextPoint2d))
                pointAdjusted = true;
            if (pipeCalculator.AdjustPipeDirectionAngle(mgr, pipeModel, ref nextPoint2d))
                pointAdjusted = true;

            if (pointAdjusted)
            {
                terrainHeight = terrainCalculator.GetHeight(nextPoint2d.GetAsPoint3d());
                nextPoint = nextPoint2d.GetWithHeight(terrainHeight);
            }
            // HeightDMP takes the terrain height at the final shaft position.
            shaft2.HeightDMP = terrainHeight;

            // Height change across each shaft's diameter at its InnerSlope percent; the start
            // value is added to the pipe start and the end value is taken off the end limits.
            double startInnerHeight = PipeHelper.GetHeightForSlope(mgr.Shaft1.Diameter, shaft1.InnerSlope / 100);
            double endInnerHeight = PipeHelper.GetHeightForSlope(mgr.Shaft2.Diameter, shaft2.InnerSlope / 100);

            double pipeEndHeight;
            // With both settings, the end height follows the minimum slope from the start height
            // but may not rise above MinDelta below the terrain at the end shaft.
            if (pipeModel.UseMinSlope && shaft2.UseMinDelta)
            {
                double slopeHeight = -PipeHelper.GetEndZ(pipeCalculator.Start.GetAsPoint3d(),
                    pipeCalculator.PipeEnd.GetAsPoint3d(), pipeModel.MinSlope / 100);
                pipeEndHeight = shaft1.HeightSMP + startInnerHeight + slopeHeight;
                if (shaft2.HeightDMP - shaft2.MinDelta < pipeEndHeight)
                    pipeEndHeight = shaft2.HeightDMP - shaft2.MinDelta;
            }
            else if (pipeModel.UseMinSlope)
            {
                double slopeHeight = -PipeHelper.GetEndZ(pipeCalculator.Start.GetAsPoint3d(),
                    pipeCalculator.PipeEnd.GetAsPoint3d(), pipeModel.MinSlope / 100);
                pipeEndHeight = shaft1.HeightSMP + startInnerHeight + slopeHeight;
                // With the minimum slope only, the cap is the terrain height minus the end shaft's
                // inner height.
                if (pipeEndHeight > shaft2.HeightDMP - endInnerHeight)
                    pipeEndHeight = shaft2.HeightDMP - endInnerHeight;
            }
            else if (shaft2.UseMinDelta)
            {
                // With the minimum delta only, the end sits MinDelta plus the end inner height
                // below the terrain, whatever slope results.
                pipeEndHeight = shaft2.HeightDMP - shaft2.MinDelta - endInnerHeight;
            }
            else
            {
                // With neither setting, the end shaft's existing HeightSMP is reused.
                pipeEndHeight = shaft2.HeightSMP;
            }

            // The pipe vector's Z is the end height minus the start height, so a falling pipe gets
            // a negative Z.
            double heightDifference = mgr.Shaft1.HeightSMP + startInnerHeight - pipeEndHeight;
            Vector3d pipeVector = pipeCalculator.Vector.GetAs3d(-heightDifference);

            mgr.Pipe.Point1 = pipeCalculator.Start.GetWithHeight(mgr.Shaft1.HeightSMP + startInnerHeight);
            pipeModel.StartHeight = mgr.Pipe.Point1.Z;

            // Writes one pipe solution into mgr, pipeModel and shaft2. It needs Point1 to be set
            // first, and each call overwrites the values from the one before.
            Action<Vector3d, Point3d> applyPipe = (vector, endShaftPoint) =>
            {
                double slope = Calculations.GetSlope(vector);
                pipeModel.CurrentSlope = slope * 100;
                mgr.Pipe.Point2 = mgr.Pipe.Point1.Add(vector);
                pipeModel.EndHeight = mgr.Pipe.Point2.Z;
                pipeModel.PipeLength2d = vector.GetAs2d().Length;
                pipeModel.HeightDelta = vector.Z * 100;
                mgr.Shaft2.Center = endShaftPoint.GetAs2d();
                shaft2.HeightSMP = mgr.Pipe.Point2.Z;
                pipeModel.SMPLength = mgr.Shaft1.Center.GetVectorTo(mgr.Shaft2.Center).Length;
            };
            applyPipe(pipeVector, nextPoint);

            // Segment snapping starts from the vector already applied. The new shaft center is
            // placed one radius past the snapped pipe end along its 3D direction and moved back
            // onto the terrain before applyPipe runs again.
            if (pipeModel.UseSegments)
            {
                pipeVector = segmentCalculator.AdjustForSegment(mgr.Pipe.Point1, pipeVector, shaft1, pipeModel,
                    shaft2, terrainCalculator);
                Point3d pipeEnd = mgr.Pipe.Point1.Add(pipeVector);
                nextPoint = pipeEnd.Add(pipeVector.GetUnitVector() * mgr.Shaft2.Radius);
                terrainHeight = terrainCalculator.GetHeight(nextPoint);
                nextPoint = nextPoint.GetOnZ(terrainHeight);
                applyPipe(pipeVector, nextPoint);
                // Segments are recorded last, once Point2 holds the snapped end.
                mgr.Pipe.SetSegments(pipeModel.StartEndSegmentLength, pipeModel.SegmentLength);
            }
        }
    }
}
