/*
 * Draws debugging geometry for a clothoid computation onto two layers: one in world coordinates
 * and one in the local frame given by localWorld. For each enabled pass it draws the frame's axes,
 * the start and end tangents, a polyline from the frame origin through the start and end points,
 * and a point entity for every result point. The local pass maps every input through WorldToModel,
 * so data and result are treated as world coordinates.
 */
using Bricscad.ApplicationServices;
using CadPlugin.Common;
using FileConverter.Clothoide.Calculations.Stages;
using FileConverter.Models.LandXML.Calculations.Stages;
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace FileConverter.Clothoide
{
    internal class FinalClothoideDrawer
    {
        const string LayerLocal = "123_Debug_Clothoide_Local";
        const string LayerWorld = "123_Debug_Clothoide_World";
        public static void Draw(Document doc, ClothoideStageData data, ClothoideResult result, MyUtilities.Geometry.ModelSpace3d localWorld, bool drawLocal = true, bool drawWorld = true)
        {
            doc.Database.AddLayerIfDoesntExist(LayerLocal);
            doc.Database.AddLayerIfDoesntExist(LayerWorld);
            Func<Point3d, Point3d> worldConverter = null;
            Func<Vector3d, Vector3d> worldConverterV = null;
            // Pass 0 draws on the world layer with identity converters, pass 1 on the local layer;
            // a disabled pass is skipped with continue.
            for (int i = 0; i < 2; i++)
            {

                string layer = null;
                if (i == 0)
                {
                    if (!drawWorld)
                        continue;

                    worldConverter = p => p;
                    worldConverterV = v => v;
                    layer = LayerWorld;
                }

                if (i == 1)
                {
                    if (!drawLocal)
                        continue;

                    worldConverter = p => CADGraphicsConverter.ToCADPoint(localWorld.WorldToModel(CADGraphicsConverter.FromCADPoint(p)));
                    worldConverterV = p => CADGraphicsConverter.ToCADVector(localWorld.WorldToModel(CADGraphicsConverter.FromCADVector(p)));
                    layer = LayerLocal;
                }

                // The frame origin passed in is the world image of the model origin; each pass
                // then converts it like every other input.
                Draw(doc, layer, data, result, CADGraphicsConverter.ToCADVector(localWorld.XAxis), CADGraphicsConverter.ToCADVector(localWorld.YAxis), CADGraphicsConverter.ToCADPoint(localWorld.ModelToWorld(new MyUtilities.Geometry.Point3d())), worldConverter, worldConverterV);
            }
        }

        static void Draw(Document doc, string layer, ClothoideStageData data, ClothoideResult result, Vector3d localAxisX, Vector3d localAxisY, Point3d origin, Func<Point3d, Point3d> convertPoint, Func<Vector3d, Vector3d> convertVector)
        {
            var localX = convertVector(localAxisX);
            var localY = convertVector(localAxisY);
            origin = convertPoint(origin);

            var start = convertPoint(data.StartPoint);
            var end = convertPoint(data.EndPoint);
            var startD = convertVector(data.StartDirection);
            var endD = convertVector(data.EndDirection);

            using var tw = doc.StartTransaction(true);
            // Axis lines use data.L, so they are as long as the clothoid; the tangent markers
            // below are 1 unit long.
            var axisX = DrawLine(tw, layer, origin, localX, data.L);
            var axisY = DrawLine(tw, layer, origin, localY, data.L);
            axisX.Color = Color.FromColor(System.Drawing.Color.Red);
            axisY.Color = Color.FromColor(System.Drawing.Color.Blue);

            var startDl = DrawLine(tw, layer, start, startD, 1);
            var endDl = DrawLine(tw, layer, end, endD, 1);
            startDl.Color = Color.FromColor(System.Drawing.Color.Green);
            endDl.Color = startDl.Color;
            startDl.LineWeight = LineWeight.LineWeight040;
            endDl.LineWeight = startDl.LineWeight;

            var poly = tw.CreateEntity<Polyline>(layer);
            // Converted points are flattened to 2D here, so any Z is dropped.
            poly.AddPoints(origin.To2d(), start.To2d(), end.To2d());
            poly.Color = Color.FromColor(System.Drawing.Color.Green);

            foreach (var p in result.Points)
            {
                var point = tw.CreateEntity<DBPoint>(layer);
                point.Position = convertPoint(p);
            }
        }


        /// <summary>
        /// Draws a three-vertex polyline along the normalised direction, with vertices at 0, 80%
        /// and 100% of length. Example: length 10 gives vertices at 0, 8 and 10 units.
        /// </summary>
        static Entity DrawLine(TransactionWrapper tw, string layer, Point3d startPoint, Vector3d direction, double length)
        {
            double percent = 0.8;
            var line = tw.CreateEntity<Polyline>(layer);
            var check = direction.GetNormal();
            var points = new List<Point3d>()
            {
                startPoint
            };
            points.Add(points.Last().Add(check * percent * length));
            points.Add(points.Last().Add(check * (1 - percent) * length));
            line.AddPoints(new PolylineVertex<Point2d>(points[0].To2d()), new PolylineVertex<Point2d>(points[1].To2d()), new PolylineVertex<Point2d>(points[2].To2d()));
            return line;
        }
    }
}
