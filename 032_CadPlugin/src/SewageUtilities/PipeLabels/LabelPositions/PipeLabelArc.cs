/*
 * Places points on a circular arc through Start, ArcPoint and End, used as a label path. A
 * parameter in 0..1 maps linearly onto the swept angle measured from Start, and Z is interpolated
 * linearly between the two end heights. A distance is turned into that parameter by dividing it by
 * the arc length.
 */
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace SewageUtilities.PipeLabels.LabelPositions
{
    public class PipeLabelArc : PipeLabelBase
    {
        public Point3d ArcPoint { get; set; }

        public PipeLabelArc(bool is2d = false) : base(is2d)
        {
            ArcPoint = new Point3d();
        }

        public PipeLabelArc(Point3d start, Point3d end, Point3d arcPoint, bool is2d) : base(start, end, is2d)
        {
            ArcPoint = arcPoint;
        }



        public override Point3d PositionFromParameter(double parameter2d)
        {
            if (parameter2d < 0)
                parameter2d = 0;
            if (parameter2d > 1)
                parameter2d = 1;

            using var a = new CircularArc2d(Start.To2d(), ArcPoint.To2d(), End.To2d());
            // Setting the reference vector toward Start puts parameter 0 on Start, so End's
            // parameter equals the swept angle.
            a.ReferenceVector = a.Center.GetVectorTo(Start.To2d());
            var totalAngle = a.GetParameterOf(End.To2d());
            var length = a.GetLength(0, totalAngle);

            // A near-zero arc returns Start as it is, including its Z.
            if (length < 0.001)
                return Start;

            var cur = Bricscad.ApplicationServices.Application.DocumentManager.MdiActiveDocument;

            var pointArc = a.EvaluatePoint(parameter2d * totalAngle);
            // Example: Start.Z 10, End.Z 8 and parameter 0.25 give Z 9.5.
            var directionY = (Start.Z - End.Z) * parameter2d;
            var posY = Start.Z - directionY;
            var pos = pointArc.GetAs3d(posY);

            if (Is2d)
                pos = pos.GetOnZ(0);

            return pos;
        }
        public override Point3d PositionFromDistance(double distance2d)
        {
            using var a = new CircularArc2d(Start.To2d(), ArcPoint.To2d(), End.To2d());
            a.ReferenceVector = a.Center.GetVectorTo(Start.To2d());
            var length = a.GetLength(0, a.GetParameterOf(End.To2d()));

            if (length < 0.001)
                return Start;

            // Distances outside 0..length are clamped, so the result stays on the arc.
            if (distance2d < 0)
                distance2d = 0;

            if (distance2d > length)
                distance2d = length;

            var parameter = distance2d / length;

            return PositionFromParameter(parameter);
        }
    }
}
