/*
 * Previews, as the cursor moves, how a point on one curve links to another curve. Each redraw
 * snaps the cursor to the nearest point of source, finds the nearest point of other to that
 * snapped point, and draws the connecting line. It also draws a line from the cursor to the snap.
 * Both lines are reused across redraws and released by Dispose.
 */
using CadPlugin.Common.CAD;
using RXClass = Teigha.Runtime.RXClass;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using System;
using Teigha.GraphicsInterface;

namespace SlopeMarker.ViewModels.Overrule
{
    class BreakClosedPolylinesJig : DrawJigBase, IDisposable
    {
        private readonly Curve source;
        private readonly Curve other;
        private Line jigLine;
        private Line intersectionLine;


        public BreakClosedPolylinesJig(Point3d startPosition, Curve source, Curve other) : base(startPosition)
        {
            jigLine = new Line();
            intersectionLine = new Line();
            intersectionLine.StartPoint = Point3d.Origin;
            this.source = source;
            this.other = other;

        }

        protected override void DrawEntities(Vector3d moveFromLastPoint, Matrix3d transformFromLastPoint, WorldGeometry draw)
        {
            // Both lookups pass false so neither curve is extended. The second point is measured
            // from the snapped point, not from the cursor.
            var startPoint = source.GetClosestPointTo(CurrentPosition, false);
            var endPoint = other.GetClosestPointTo(startPoint, false);

            jigLine.StartPoint = startPoint;
            jigLine.EndPoint = endPoint;
            draw.Draw(jigLine);

            intersectionLine.StartPoint = CurrentPosition;
            intersectionLine.EndPoint = startPoint;
            draw.Draw(intersectionLine);
        }

        public void Dispose()
        {
            jigLine.Dispose();
            intersectionLine.Dispose();
        }
    }
}
