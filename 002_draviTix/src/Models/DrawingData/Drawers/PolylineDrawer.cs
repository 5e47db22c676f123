/*
 * Builds a CAD polyline on a given layer and in a given colour from a list of segments. Each
 * segment adds its start vertex, with the arc's bulge when the segment is an arc. Polyline
 * segments also add their inner points, and the last segment adds its end point. A segment's end
 * other than the last one is taken from the next segment's start. An empty list gives a polyline
 * with no points.
 */
using _draviTix.Models.NAS.Models.Geometry.PolylineSegments;
using _draviTix.Models.NAS.Models.Geometry;
using System.Drawing;
using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using CadPlugin.Common;
using PolylineSegment = _draviTix.Models.NAS.Models.Geometry.PolylineSegment;
using Arc = _draviTix.Models.NAS.Models.Geometry.PolylineSegments.Arc;
using Polyline = Teigha.DatabaseServices.Polyline;
using SegmentPolyline = _draviTix.Models.NAS.Models.Geometry.PolylineSegments.Polyline;

namespace _draviTix.Models.DrawingData.Drawers
{
    internal class PolylineDrawer
    {
        public static Polyline Create(TransactionWrapper tw, string layerName, Color color, IReadOnlyList<PolylineSegment> segments)
        {
            var me = tw.CreateEntity<Polyline>(layerName);
            me.Color = Teigha.Colors.Color.FromColor(color);
            var vertexes = new List<PolylineVertex<Point2d>>();

            for (int i = 0, count = segments.Count; i < count; i++)
            {
                var s = segments[i];
                double bulge = 0;
                // The bulge sits on the start vertex because it shapes the span up to the next
                // vertex. Example: a line P0→P1 followed by an arc P1→P2 with bulge b gives
                // vertices (P0,0), (P1,b), (P2,0).
                if (s is Arc arc)
                    bulge = arc.Bulge;
                vertexes.Add(new(s.Start.ToCADPoint().To2d(), bulge));
               
                if (s is SegmentPolyline polyline)
                {
                    // Inner points are added without a bulge argument, after the start vertex and
                    // before the next segment's start.
                    vertexes.AddRange(polyline.InnerPoints.Select(x => new PolylineVertex<Point2d>(x.GetAs2d().ToCADPoint())));
                }
                if (i + 1 == count)
                    vertexes.Add(new(s.End.ToCADPoint().To2d()));
            }
            me.AddPoints(vertexes);
            return me;
        }
    }
}
