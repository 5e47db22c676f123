/*
 * Labels each triangle edge with its slope in percent, as text lying along the edge. CreateSlope
 * wraps triangles into TriangleWithSlope objects. MarkSlope walks their three lines, skips any
 * edge already labelled, and places text for each new edge at the edge midpoint, rotated to the
 * edge and centred by half its measured width. GetPositionAndRotation supplies the midpoint, angle
 * and reading direction, and MoveToCenter applies the centring shift.
 */
using DTM.DTM.Markings.Coloring;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Utility;
using Color = Teigha.Colors.Color;

namespace DTM.DTM.Markings
{
    internal class SlopeMarking
    {
        public static string SlopeTextLayer = "TALNORIO_Neigung";
        public static Color SlopeTextColor = Color.FromColor(System.Drawing.Color.Black);
        public static double SlopeTextSize = 1;

        /// <summary>
        /// Each dictionary key becomes the TriangleWithSlope Id.
        /// </summary>
        public static List<TriangleWithSlope> CreateSlope(Dictionary<int, TriangleDtm> triangles)
        {
            

            var triangleSlopes = triangles
                .Select(x =>
                {
                    var newTriangle = new TriangleWithSlope(x.Key, x.Value);
                    return newTriangle;
                }).ToList();

            return triangleSlopes;
        }

        public static void MarkSlope(List<TriangleWithSlope> triangles, double textSize, int decimals, double offsetX, double offsetY)
        {
            var database = Helper.database;

            // TriangleLine equality compares unordered vertex-id pairs, so an edge shared by two
            // triangles is labelled only once. The equal line object held by the other triangle
            // keeps no Text or TextPosition.
            HashSet<TriangleLine> done = [];

            using (Transaction tr = database.TransactionManager.StartTransaction())
            {
                BlockTable bt = tr.GetObject(database.BlockTableId, OpenMode.ForRead) as BlockTable;

                BlockTableRecord btr = tr.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

                Helper.CreateAndAssignALayer(SlopeTextLayer, SlopeTextColor);

                foreach (var triangle in triangles)
                {
                    var lines = new[] { triangle.Line1, triangle.Line2, triangle.Line3 };
                    foreach (var line in lines)
                    {
                        if (done.Contains(line))
                        {
                            continue;
                        }

                        GetPositionAndRotation(line.P1, line.P2, out Point3d position, out double rotationRad, out Vector2d textDirection);
                        string textValue = $"{DoubleHelper.ToStringInvariant(line.Slope.ValuePercent, "F" + decimals)} %";

                        DBText text = new DBText();
                        text.Position = position.Add(new Vector3d(offsetX, offsetY, 0));
                        text.Height = textSize;
                        text.TextString = textValue;
                        // Width is measured before Rotation is set, so it is the unrotated string
                        // length used for centring.
                        var extents = text.GeometricExtents;
                        double width = extents.MaxPoint.X - extents.MinPoint.X;
                        text.Layer = SlopeTextLayer;
                        text.Rotation = rotationRad;
                        // Runs after the user offset is applied, so the whole offset label is
                        // shifted back along the edge.
                        MoveToCenter(text, width, textDirection, line.P1, line.P2);

                        btr.AppendEntity(text);
                        tr.AddNewlyCreatedDBObject(text, true);

                        line.Text = text.Id;
                        line.TextPosition = text.Position;

                        done.Add(line);
                    }
                }

                tr.Commit();
            }
        }

        /// <summary>
        /// Returns the edge midpoint raised by 0.01 in Z, the text angle, and the plan direction
        /// along the edge. The angle is taken unsigned and its sign is applied from Y; for example,
        /// an edge along (1, -1) gives -π/4. An angle above π/2 is turned by π and the direction
        /// reversed, so the text does not read upside down.
        /// </summary>
        private static void GetPositionAndRotation(Point3d p1, Point3d p2, out Point3d position, out double rotationRad, out Vector2d textDirection)
        {
            Vector3d difference = p1.GetVectorTo(p2);
            Vector3d automaticNormalVector = difference.GetNormal();
            textDirection = new Vector2d(automaticNormalVector.X, automaticNormalVector.Y);
            Vector2d slopeVector = new Vector2d(difference.X, difference.Y);
            double rotation = Vector2d.XAxis.GetAngleTo(slopeVector);

            if (rotation > Math.PI / 2)
            {
                rotation += Math.PI;
                textDirection = textDirection.Negate();
            }

            if (slopeVector.Y < 0)
                rotation = -rotation;
            rotationRad = rotation;

            Point3d center = p1.Add(difference/2.0);
            position = center;
            position = position.Add(new Vector3d(0, 0, 0.01));
        }

        /// <summary>
        /// Moves the text start back by half its width along textDirection, so the middle of the
        /// string sits where the start was. For example, width 4 moves it 2 units when the
        /// direction has unit length.
        /// </summary>
        private static void MoveToCenter(DBText text, double width, Vector2d textDirection, Point3d p1, Point3d p2)
        {
            Vector3d difference = p1.GetVectorTo(p2);
            Vector2d slopeVector = new Vector2d(difference.X, difference.Y);
            Vector2d automaticNormalVector = slopeVector.GetNormal();

            var direction = new Vector3d(textDirection.X, textDirection.Y, 0);
            var offsetPart = width / 2.0;

            var position = text.Position.Add(-direction * offsetPart);
            text.Position = position;
        }
    }
}
