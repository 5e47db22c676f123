/*
 * Turns slope triangles into coloured 3D faces in the drawing's model space. CreateTriangleColors
 * pairs each triangle with a colour that the current colour source picks from the triangle's
 * highest slope percentage. Draw then writes one face per pair inside a single transaction and
 * stores the new face's id back on the pair. FaceId is set only by Draw, so it is meaningful only
 * after Draw has run on that pair.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Teigha.Runtime;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Utility;
using DTM.DTM.Markings.Coloring;

namespace DTM.DTM.Markings
{
    internal class TriangleColored
    {
        public TriangleWithSlope Triangle { get; }
        /// <summary>
        /// Left unset until Draw appends this triangle's face; after that it holds that face's
        /// object id.
        /// </summary>
        public ObjectId FaceId { get; set; }
        public Color Color { get; }

        public TriangleColored(TriangleWithSlope triangle, Color color)
        {
            Triangle = triangle;
            Color = color;
        }
    }

    internal class TriangleSlopeColorDrawer
    {
        public const string FaceLayer = "TALNORIO_Neigung_Farbe";
        public const string MeshLayer = "TALNORIO_Neigung_Mesh_Farbe";
        
        public static List<TriangleColored> CreateTriangleColors(List<TriangleWithSlope> triangles)
        {
            var colorSource = ColorSourceManager.Current;
            // Produces one entry per input triangle, in input order, with the colour looked up
            // from the triangle's Highest.ValuePercent.
            var colored = triangles.Select(x => new TriangleColored(x, colorSource.GetColorFor(x.Highest.ValuePercent))).ToList();

            return colored;
        }

        public static void Draw(List<TriangleColored> triangles)
        {
            var db = Helper.database;

            using (Transaction trans = db.TransactionManager.StartTransaction())
            {
                BlockTable bt = trans.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                BlockTableRecord btr = trans.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

                // Both layers are prepared with green before any face is added, and each face
                // below overrides that with its own colour.
                Helper.CreateAndAssignALayer(FaceLayer, Teigha.Colors.Color.FromColor(Color.Green));
                Helper.CreateAndAssignALayer(MeshLayer, Teigha.Colors.Color.FromColor(Color.Green));

                foreach(var tr in triangles)
                {
                    var triangle = tr.Triangle.Triangle;
                    var p1 = triangle.Point0;
                    var p2 = triangle.Point1;
                    var p3 = triangle.Point2;
                    // Each corner is raised by 0.001 along Z, so the face lies just above the
                    // triangle at the same plan position.
                    var oneMilimeter = new Vector3d(0, 0, 0.001);
                    p1 = p1.Add(oneMilimeter);
                    p2 = p2.Add(oneMilimeter);
                    p3 = p3.Add(oneMilimeter);
                    var face = new Face(p1, p2, p3, true, true, true, false);
                    // The face has to be appended and registered with the transaction before its
                    // Id is valid to store in FaceId.
                    btr.AppendEntity(face);
                    trans.AddNewlyCreatedDBObject(face, true);
                    face.Color = Teigha.Colors.Color.FromColor(tr.Color);
                    face.Layer = FaceLayer;
                    tr.FaceId = face.Id;
                }

                // Nothing is saved unless this commit runs; an exception before it leaves the
                // using block, which disposes the transaction without committing.
                trans.Commit();
            }
        }

    }
}
