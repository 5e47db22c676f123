/*
 * A drag preview for picking a line: on every redraw it draws one world-space segment from the
 * fixed start point to the cursor position.
 */
using CadPlugin.Common.CAD;
using Teigha.Geometry;
using Teigha.GraphicsInterface;

namespace Autotrack.Views.Jigs
{
    internal class LineJig : DrawJigBase
    {
        public LineJig(Point3d startPosition) : base(startPosition)
        {
        }
        protected override void DrawEntities(Vector3d moveFromLastPoint, Matrix3d transformFromLastPoint,
            WorldGeometry draw)
        {
            draw.WorldLine(base.startPosition, base.CurrentPosition);
        }


    }
}
