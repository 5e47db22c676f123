/*
 * While dragging, snaps the cursor to the nearest LHP point of the pipe, draws a line from that
 * point to the cursor, and shows the 2D distance as text. After each redraw it records the snapped
 * point in SelectedLHPPoint and the pipe's 2D distance value there in PipeDistance2d, so the
 * caller reads both once the jig ends.
 */
using CadPlugin.Common.CAD;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.GraphicsInterface;
using BrameFen.SewageElements;


namespace BrameFen.CADModels.Views
{
    internal class PipeLHPSelectionJig : DrawJigBase
    {
        private Pipe pipe;
        public Point3d SelectedLHPPoint { get; private set; }
        public double PipeDistance2d = 0;
        public PipeLHPSelectionJig(Pipe pipe, Point3d startPosition) : base(startPosition)
        {
            this.pipe = pipe;
        }

        protected override void DrawEntities(Vector3d moveFromLastPoint, Matrix3d transformFromLastPoint, WorldGeometry draw)
        {
            double distanceBetweenPoints = 0;
            var currentPosition = CurrentPosition.FromCADPoint();
            // The ref argument receives the distance that is shown in the text.
            var closestPosition = pipe.GetClosestLHPPointTo(currentPosition, ref distanceBetweenPoints);
            var closestPositionCAD = closestPosition.ToCADPoint();
            PipeDistance2d = distanceBetweenPoints;
            // This overwrites the value assigned just above with the pipe's own 2D distance at the
            // snapped point.
            PipeDistance2d = pipe.GetDistance2dAtPoint(closestPositionCAD.FromCADPoint());
            draw.WorldLine(closestPositionCAD, CurrentPosition);
            string message = distanceBetweenPoints.ToStringInvariant(2, false);
            message = "LHP 2d distance " + message + " m";
            // Text of height 1 is drawn at the cursor.
            draw.Text(CurrentPosition, Vector3d.ZAxis, Vector3d.XAxis, 1, 1, 0, message);

            SelectedLHPPoint = closestPositionCAD;
        }
    }
}
