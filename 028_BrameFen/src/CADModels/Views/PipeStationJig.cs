/*
 * While dragging, snaps the cursor to the nearest point on the pipe, draws a line to the cursor,
 * and shows the 2D distance as text. Unlike the LHP jig, it stores no point; the caller reads only
 * PipeDistance2d.
 */
using CadPlugin.Common.CAD;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.GraphicsInterface;
using BrameFen.SewageElements;

namespace BrameFen.CADModels.Views
{
    internal class PipeStationJig : DrawJigBase
    {
        private Pipe pipe;
        public double PipeDistance2d = 0;
        public PipeStationJig(Pipe pipe, Point3d startPosition) : base(startPosition)
        {
            this.pipe = pipe;
        }

        protected override void DrawEntities(Vector3d moveFromLastPoint, Matrix3d transformFromLastPoint, WorldGeometry draw)
        {
            double distanceBetweenPoints = 0;
            var currentPosition = CurrentPosition.FromCADPoint();
            // The ref argument receives the distance that is shown in the label.
            var closestPosition = pipe.GetClosestPointTo(currentPosition, ref distanceBetweenPoints);
            var closestPositionCAD = closestPosition.ToCADPoint();
            PipeDistance2d = distanceBetweenPoints;
            // This replaces the value assigned just above with the pipe's 2D distance at the
            // snapped point.
            PipeDistance2d = pipe.GetDistance2dAtPoint(closestPositionCAD.FromCADPoint());
            draw.WorldLine(closestPositionCAD, CurrentPosition);
            string message = distanceBetweenPoints.ToStringInvariant(2, false);
            message = "Distance 2d " + message + " m";
            draw.Text(CurrentPosition, Vector3d.ZAxis, Vector3d.XAxis, 1, 1, 0, message);
        }
    }
}
