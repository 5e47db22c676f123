/*
 * Works out the horizontal course of a downstream pipe from a start shaft center to the next
 * point, trimmed by both shaft radii. Initialize must run first, because it sets the direction,
 * offsets, start point and length that CheckLength and AdjustPipeDirectionAngle later read and
 * rewrite. Both later methods may move the next point through their ref argument and return true
 * when they do.
 */
using CadPlugin.KHNeu.Views.UserControls.PipeModels;
using MyUtilities.Geometry;
using System;

namespace CadPlugin.KHNeu.Models.PipeCalculators
{
    public class PipeCalculatorDownstream
    {
        public Vector2d Vector { get; set; }
        public Vector2d PipeDirection { get; set; }
        public double PipeLength2d { get; set; }
        public Point2d StartSMP { get; set; }
        public Point2d PipeStart { get; set; }
        public Point2d PipeEnd { get; set; }
        public double StartOffset { get; set; }
        public double EndOffset { get; set; }

        /// <summary>
        /// Example: startSMP (0,0), nextPoint (10,0) and radii 0.5 and 0.6 give PipeStart (0.5,0),
        /// PipeEnd (9.4,0) and PipeLength2d 8.9.
        /// </summary>
        public void Initialize(Point2d startSMP, double startShaftRadius, double nextShaftRadius,
            Point2d nextPoint)
        {
            StartOffset = startShaftRadius;
            EndOffset = nextShaftRadius;

            Vector2d vectorToNextPoint = startSMP.GetVectorTo(nextPoint);
            PipeDirection = vectorToNextPoint.GetUnitVector();

            StartSMP = startSMP;
            PipeStart = startSMP.Add(PipeDirection * startShaftRadius);
            PipeEnd = nextPoint.Add(PipeDirection * -nextShaftRadius);
            Vector = PipeStart.GetVectorTo(PipeEnd);
            PipeLength2d = Vector.Length;
        }

        /// <summary>
        /// Requires a center distance of at least both radii plus 0.1; a shorter distance moves
        /// nextPoint along PipeDirection to exactly that limit. The pipe fields set by Initialize
        /// are not recomputed here.
        /// </summary>
        public bool CheckLength(Point2d startSMP, ref Point2d nextPoint)
        {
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
            // Rounds the turn from the last pipe to the nearest multiple of AngleStep. For 37
            // degrees and a step of 15, 37/15 = 2.47 rounds to 2, which gives 30. Math.Round sends
            // exact halves to the even step.
            int step = (int)Math.Round(angleBetween / model.AngleStep);
            double adjustedAngle = step * model.AngleStep;

            model.CurrentAngleDeg = adjustedAngle;

            // Rotates the last pipe's direction by the snapped angle, then rebuilds start, end and
            // nextPoint from StartSMP using the earlier horizontal length.
            Matrix2d rotation = Matrix2d.CreateRotation(adjustedAngle);
            PipeDirection = rotation.Transform(lastVector.GetUnitVector());
            PipeStart = StartSMP.Add(PipeDirection.Multiply(StartOffset));
            Vector = PipeDirection * PipeLength2d;
            PipeEnd = PipeStart.Add(Vector);
            nextPoint = PipeEnd.Add(PipeDirection * EndOffset);
            return true;
        }
    }
}
