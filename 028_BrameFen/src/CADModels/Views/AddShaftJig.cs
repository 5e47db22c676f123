/*
 * Previews the placement of a new shaft while dragging: a circle with the given diameter at the
 * cursor (radius Diameter / 2) and a line from the jig's start point to the cursor.
 */
using CadPlugin.Common.CAD;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.GraphicsInterface;

namespace BrameFen.CADModels.Views
{
    internal class AddShaftJig : DrawJigBase
    {
        public double Diameter { get; }

        public AddShaftJig(Point3d startPosition, double diameter) : base(startPosition)
        {
            Diameter = diameter;
        }

        protected override void DrawEntities(Vector3d moveFromLastPoint, Matrix3d transformFromLastPoint,
            WorldGeometry draw)
        {
            draw.Circle(CurrentPosition, Diameter / 2, Vector3d.ZAxis);
            draw.WorldLine(startPosition, CurrentPosition);
        }
    }
}
