/*
 * Works out the horizontal course of a pipe built upstream, from a start shaft center toward the
 * next point and trimmed by the two shaft radii. Initialize sets the direction, offsets, trimmed
 * end points and 2D length. CheckLength and AdjustPipeDirectionAngle then read that state, may
 * move the next point through their ref argument, and return true when they do.
 */
using CadPlugin.KHNeu.Views.UserControls.PipeModels;
using MyUtilities.Geometry;
using System;

namespace CadPlugin.KHNeu.Models.PipeCalculators
{
    public class PipeCalculatorUpstream
    {
        public Vector2d Vector { get; set; }
        public Vector2d PipeDirection { get; set; }
        public double PipeLength2d { get; set; }
        public Point2d Start { get; set; }
        public Point2d PipeEnd { get; set; }
        public double StartOffset { get; set; }
        public double EndOffset { get; set; }

        public void Initialize(Point2d startSMP, double startShaftRadius, double nextShaftRadius,
            Point2d nextPoint)
        {
            StartOffset = startShaftRadius;
            EndOffset = nextShaftRadius;

            Vector2d vectorToNextPoint = startSMP.GetVectorTo(nextPoint);
            PipeDirection = vectorToNextPoint.GetUnitVector();

            // Start lies one start radius along the direction from the shaft center, and PipeEnd
            // lies one end radius before nextPoint.
            Start = startSMP.Add(PipeDirection * startShaftRadius);
            PipeEnd = nextPoint.Add(PipeDirection * -nextShaftRadius);
            Vector = Start.GetVectorTo(PipeEnd);
            PipeLength2d = Vector.Length;
        }

        public bool CheckLength(Point2d startSMP, ref Point2d nextPoint)
        {
            // This minimum pipe length is added to both radii. Points that are closer get pushed
            // out to that center distance, and Start, PipeEnd and Vector are not recomputed.
            double minRuryPodminka = 0.1;
            double limit = StartOffset + minRuryPodminka + EndOffset;
            double length = startSMP.GetVectorTo(nextPoint).Length;
            if (length < limit)
            {
                nextPoint = startSMP.Add(PipeDirection * limit);
                return true;
            }
            return false;
        }

        public bool AdjustPipeDirectionAngle(DataHistory mgr, PipeModel model, ref Point2d nextPoint)
        {
            if (mgr.IsFirstPipe || !model.UseAngleStep)
                return false;

            var last = mgr.GetLastCreatedPipe();
            Vector2d lastVector = last.Point1.GetVectorTo(last.Point2).GetAs2d();

            double angleBetween = lastVector.GetAngleDeg(PipeDirection);
            int step = (int)Math.Round(angleBetween / model.AngleStep);
            double adjustedAngle = step * model.AngleStep;

            model.CurrentAngleDeg = adjustedAngle;

            // Unlike the downstream calculator, this applies only the difference between the
            // snapped and measured angles to the current direction, and Start keeps its value from
            // Initialize. Example: 37 degrees with a step of 15 snaps to 30, so the direction
            // turns by -7.
            Matrix2d rotation = Matrix2d.CreateRotation(adjustedAngle - angleBetween);
            PipeDirection = rotation.Transform(PipeDirection);
            // Keeps the horizontal length from Initialize; nextPoint lies one end radius past the
            // new PipeEnd.
            Vector = PipeDirection * PipeLength2d;
            PipeEnd = Start.Add(Vector);
            nextPoint = PipeEnd.Add(PipeDirection * EndOffset);
            return true;
        }
    }
}
