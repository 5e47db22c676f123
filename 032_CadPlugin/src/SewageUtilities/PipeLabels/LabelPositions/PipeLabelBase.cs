/*
 * Common base for label paths: stores both end points and the Is2d flag, leaving to subclasses how
 * a 0..1 parameter or a horizontal distance becomes a point. The short constructor starts both
 * ends at the origin.
 */
using Teigha.Geometry;

namespace SewageUtilities.PipeLabels.LabelPositions
{
    public abstract class PipeLabelBase : ILabelPosition
    {
        public bool Is2d { get; set; }
        public Point3d Start { get; set; }
        public Point3d End { get; set; }

        protected PipeLabelBase(bool is2d) : this(new Point3d(), new Point3d(), is2d)
        {
        }

        protected PipeLabelBase(Point3d start, Point3d end, bool is2d)
        {
            Start = start;
            End = end;
            Is2d = is2d;
        }

        public abstract Point3d PositionFromParameter(double parameter2d);
        public abstract Point3d PositionFromDistance(double distance2d);
    }
}
