/*
 * Base for calculators that keep a gap at each end of the pipe. The start point is moved forward
 * and the end point backward along the pipe direction by the stored offsets. Subclasses also
 * supply the angle-step adjustment.
 */
using CadPlugin.PipeEntitiesJigs;
using CadPlugin.Sewage.Create.Settings;
using MyUtilities.Geometry;
using MyUtilities.Helpers;

namespace CadPlugin.Sewage.Plannings
{
    public abstract class OffsetCalculator : PipeCalculation
    {
        public double StartOffset { get; private set; }
        public double EndOffset { get; private set; }

        public OffsetCalculator(double startOffset, double endOffset)
        {
            StartOffset = startOffset;
            EndOffset = endOffset;
        }
        /// <summary>
        /// Moves start along unit by StartOffset, so (0,0) with unit (1,0) and an offset of 0.5
        /// gives (0.5,0). GetEndPoint moves end the opposite way by EndOffset.
        /// </summary>
        protected virtual Point2d GetStartPoint(Vector2d unit, Point2d start)
        {
            if (StartOffset == 0) return start;
            var offset = unit.Multiply(StartOffset);
            return start.Add(offset);
        }
        protected virtual Point2d GetEndPoint(Vector2d unit, Point2d end)
        {
            if (EndOffset == 0)
                return end;
            return end.Add(unit.Multiply(EndOffset).Negate());
        }

        protected abstract void AdjustAngleStep(PipeShaftDataManager mgr, ref Point3d start, ref Point3d end);
    }
}
