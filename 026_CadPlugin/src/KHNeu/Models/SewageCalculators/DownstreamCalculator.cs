/*
 * Places the next shaft and the pipe leading to it when a sewer line is drawn downstream. The
 * terrain height at the picked point is read, the plan position may be corrected by
 * PipeCalculatorDownstream, and the end shaft's bottom height is chosen from the min slope and min
 * cover (MinDelta) settings. The start shaft's bottom may then be reset from the end of the last
 * created pipe. Pipe and shaft data in DataHistory and the models are filled by one shared step,
 * which runs again after a segment adjustment when segments are on.
 */
using System;
using CadPlugin.KHNeu.Models.PipeCalculators;
using CadPlugin.KHNeu.Models.TerrainHeights;
using CadPlugin.KHNeu.Views.UserControls.PipeModels;
using CadPlugin.KHNeu.Views.UserControls.ShaftModels;
using MyUtilities.Geometry;
using MyUtilities.Helpers;
using SewageUtilities.Helpers;

namespace CadPlugin.KHNeu.Models.SewageCalculators
{
    /// <summary>
    /// Class responsible for calculating the downstream flow direction
    /// </summary>
    public class DownstreamCalculator : SewageCalculator
    {
        /// <summary>
        /// Kept per instance, so the same segment calculator is reused on every call.
        /// </summary>
        PipeCalculatorSegmentDownstream segmentCalculator = new PipeCalculatorSegmentDownstream();

        public DownstreamCalculator()
        {
        }

        private void adjustMinSlope(PipeModel model, ref double slope)
        {
            if (model.UseMinSlope)
            {
                var minSlope = model.MinSlope / 100;

                if (minSlope > slope)
                    slope = minSlope;
            }
        }

        /// <summary>
        /// Calculates the next shaft in the downstream sequence using <see cref="DataHistory"/> and <see cref="ITerrainHeight"/> for heights definition
        /// </summary>
        public override void CalculateNextShaft(ITerrainHeight terrainCalculator, DataHistory mgr, ShaftModel shaft1, PipeModel pipeModel, ShaftModel shaft2, Point3d nextPoint)
        {
            // The picked point gets the terrain height as Z, and its flat projection is used for
            // the plan checks below.
            double h = terrainCalculator.GetHeight(nextPoint);
            nextPoint = nextPoint.GetOnZ(h);
            var nextPoint2d = nextPoint.GetAs2d();

            var shaftData1 = mgr.Shaft1;
            var shaftData2 = mgr.Shaft2;
            var pipeData = mgr.Pipe;

            // The radii of both shafts go into the pipe calculator, which provides PipeStart,
            // PipeEnd and the plan Vector used later.
            var r1 = shaftData1.Radius;
            var r2 = shaftData2.Radius;

            bool adjust = false;

            PipeCalculatorDownstream pipeCalculator = new PipeCalculatorDownstream();
            pipeCalculator.Initialize(shaftData1.Center, r1, r2, nextPoint2d);

            // Either check may move nextPoint2d, and either one doing so sets adjust so the
            // terrain height is read again.
            if (pipeCalculator.CheckLength(shaftData1.Center, ref nextPoint2d))
                adjust = true;

            if (pipeCalculator.AdjustPipeDirectionAngle(mgr, pipeModel, ref nextPoint2d))
            {
                adjust = true;
            }

            if (adjust)
            {
                // The height is read at the adjusted 2D position held in nextPoint2d.
                h = terrainCalculator.GetHeight(nextPoint2d.GetAsPoint3d());
                nextPoint = nextPoint2d.GetWithHeight(h);
            }

            // The end shaft's cover height is the terrain height at its final plan position.
            shaft2.HeightDMP = h;

            // Drop across the end shaft's floor, from its diameter (2·r2) and its inner slope
            // given in percent.
            var shaft2InnerSlopeDeltaZ = PipeHelper.GetHeightForSlope(r2 * 2, shaft2.InnerSlope / 100);

            double shaft2Height, deltaZ, shaft2Slope;

            double minDeltaZEnd;

            // With both settings, the bottom is what min slope reaches from shaft1's bottom, but
            // at least MinDelta below cover: shaft1 at 100, a min-slope drop of 0.5, cover 101 and
            // MinDelta 2 give min(99.5, 99) = 99.
            if (pipeModel.UseMinSlope && shaft2.UseMinDelta)
            {
                minDeltaZEnd = -PipeHelper.GetEndZ(pipeCalculator.PipeStart.GetAsPoint3d(), pipeCalculator.PipeEnd.GetAsPoint3d(), pipeModel.MinSlope / 100);

                shaft2Height = shaft1.HeightSMP - minDeltaZEnd;

                if (shaft2Height > shaft2.HeightDMP - shaft2.MinDelta)
                    shaft2Height = shaft2.HeightDMP - shaft2.MinDelta;
            }
            else if (pipeModel.UseMinSlope)
            {
                minDeltaZEnd = -PipeHelper.GetEndZ(pipeCalculator.PipeStart.GetAsPoint3d(), pipeCalculator.PipeEnd.GetAsPoint3d(), pipeModel.MinSlope / 100);
                shaft2Height = shaft1.HeightSMP - minDeltaZEnd;

                if (shaft2Height > shaft2.HeightDMP)
                {
                    shaft2Height = shaft2.HeightDMP;
                }
            }
            else if (shaft2.UseMinDelta)
            {
                shaft2Height = shaft2.HeightDMP - shaft2.MinDelta;
            }
            else
            {
                shaft2Height = shaft2.HeightSMP + shaft2InnerSlopeDeltaZ;
            }


            // deltaZ uses shaftData1.HeightSMP before any reset below; a positive drop gives the
            // pipe vector a negative Z.
            deltaZ = shaftData1.HeightSMP - shaft2Height;

            var pipeVector = pipeCalculator.Vector.GetAs3d(-deltaZ);

            // The slope of that 3D vector is taken, and the vector is rebuilt from the plan vector
            // with this slope.
            shaft2Slope = Calculations.GetSlope(pipeVector);
            pipeVector = GetVectorWithSlope(pipeCalculator.Vector, shaft2Slope);


            // Drop across the start shaft's floor, from its diameter and inner slope in percent.
            var innerSlopeDeltaZ = PipeHelper.GetHeightForSlope(shaft1.Diameter, shaft1.InnerSlope / 100);

            double shaft1Height = shaftData1.HeightSMP;

            Point3d at;

            // When a pipe already exists, shaft1's bottom becomes that pipe's end Z minus the
            // floor drop and is written back to shaft1.
            if (mgr.GetLastCreatedPipe() != null)
            {
                at = mgr.GetLastCreatedPipe().Point2;
                shaft1Height = at.Z - innerSlopeDeltaZ;
                shaft1.HeightSMP = shaft1Height;
            }

            // The pipe starts at the plan start point, at shaft1's bottom height.
            pipeData.Point1 = pipeCalculator.PipeStart.GetWithHeight(shaft1Height);
            pipeModel.StartHeight = pipeData.Point1.Z;

            // Writes every value derived from one pipe vector into pipeData, pipeModel, shaftData2
            // and shaft2, so a second run overwrites the first.
            Action<Vector3d, Point3d> calculateUsingPipeVector = (vector, endShaftPoint) =>
            {
                double slope = Calculations.GetSlope(vector);
                // CurrentSlope is stored in percent, and HeightDelta is the vector's drop times
                // 100, positive when the pipe falls.
                pipeModel.CurrentSlope = slope * 100;

                pipeData.Point2 = pipeData.Point1.Add(vector);
                pipeModel.EndHeight = pipeData.Point2.Z;
                pipeModel.PipeLength2d = vector.GetAs2d().Length;
                pipeModel.HeightDelta = -vector.Z * 100;
                shaftData2.Center = endShaftPoint.GetAs2d();
                // The end shaft's bottom is the pipe end minus the floor drop: an end at 99.5 with
                // a drop of 0.02 gives 99.48.
                double endShaftHeight = pipeData.Point2.Z - shaft2InnerSlopeDeltaZ;
                shaft2.HeightSMP = endShaftHeight;
                // SMPLength is the plan distance between the shaft centers, not the pipe length.
                pipeModel.SMPLength = shaftData1.Center.GetVectorTo(shaftData2.Center).Length;
            };

            calculateUsingPipeVector(pipeVector, nextPoint);

            // With segments on, the end shaft center is placed r2 beyond the adjusted pipe end
            // along the pipe direction, at terrain height.
            if (pipeModel.UseSegments)
            {
                pipeVector = segmentCalculator.AdjustForSegment(pipeData.Point1, pipeVector, shaft1, pipeModel, shaft2, terrainCalculator);

                at = pipeData.Point1;
                at = at.Add(pipeVector);
                nextPoint = at.Add(pipeVector.GetUnitVector() * r2);

                h = terrainCalculator.GetHeight(nextPoint);
                nextPoint = nextPoint.GetOnZ(h);

                calculateUsingPipeVector(pipeVector, nextPoint);
                // Segments are set only after the second pass has written the final pipe end
                // points.
                pipeData.SetSegments(pipeModel.StartEndSegmentLength, pipeModel.SegmentLength);
            }
        }
    }
}
