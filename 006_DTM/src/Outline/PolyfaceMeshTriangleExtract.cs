/*
 * Turns a polyface mesh, or a set of face entity ids, into MyTriangle objects for outline tracing.
 * The mesh path explodes the mesh geometry and keeps the Face objects, while the id path opens
 * each id and drops those that are not faces. Up to four vertices are read from each face, and a
 * fourth vertex matching the third marks a triangle. A face with four distinct corners raises
 * NotSupportedException.
 */
using System;
using Document = Bricscad.ApplicationServices.Document;
using Database = Teigha.DatabaseServices.Database;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace DTM.Outline
{
    public class PolyfaceMeshTriangleExtract
    {
        public static List<MyTriangle> Process(Document doc, ObjectId meshId)
        {
            var db = doc.Database;
            var triangles = new List<MyTriangle>();
            // sorting points to triangles from mesh
            using (var tr = db.TransactionManager.StartTransaction())
            {
                var blockTable = tr.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                var model = tr.GetObject(blockTable[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

                var mesh = tr.GetObject(meshId, OpenMode.ForWrite) as PolyFaceMesh;

                var faces = new List<Face>();
                ExtractFaces(mesh, faces);
                ExtractTriangles(faces, triangles);
            }
            return triangles;
        }

        public static List<MyTriangle> Process(Document doc, IEnumerable<ObjectId> facesIds)
        {
            var db = doc.Database;
            var triangles = new List<MyTriangle>();
            // sorting points to triangles from mesh
            using (var tr = db.TransactionManager.StartTransaction())
            {
                var blockTable = tr.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                var model = tr.GetObject(blockTable[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

                // The as cast yields null for entities that are not faces, and those are filtered
                // out here.
                var faces = facesIds.Select(x => tr.GetObject(x, OpenMode.ForRead) as Face).Where(x => x != null).ToList();
                ExtractTriangles(faces, triangles);
            }
            return triangles;
        }

        private static void ExtractFaces(PolyFaceMesh mesh, List<Face> faces)
        {
            var dbObjectList = new DBObjectCollection();
            // The exploded objects are collected in a DBObjectCollection, and only those that are
            // Face instances are kept.
            mesh.ExplodeGeometry(dbObjectList);
            foreach (var objest in dbObjectList)
            {
                var face = objest as Face;
                if (face != null)
                    faces.Add(face);
            }
        }

        private static void ExtractTriangles(IReadOnlyList<Face> faces, List<MyTriangle> triangles)
        {
            for (int i = 0; i < faces.Count; i++)
            {
                var face = faces[i];

                var points = GetPoints(face);

                var myTriangle = new MyTriangle(points[0], points[1], points[2]);
                // Only the first three points feed the triangle, so a fourth distinct corner would
                // otherwise be dropped without notice.
                if (points.Count > 3)
                    throw new NotSupportedException("Face can't have 4 points!");

                triangles.Add(myTriangle);
            }
        }

        /// <summary>
        /// Returns three points for a triangular face and four for a quadrilateral one.
        /// </summary>
        private static List<Point3d> GetPoints(Face f)
        {
            var points = new List<Point3d>();

            var temp = new Point3d();
            for (int vt = 0; vt < 4; vt++)
            {
                var v = f.GetVertexAt((short)vt);
                // At vt = 3, temp still holds vertex 2. A face stored as A,B,C,C ends within the
                // 0.00001 tolerance and yields three points.
                if (vt == 3 && v.GetVectorTo(temp).Length < 0.00001)
                {
                    // current face has only 3 points
                    break;
                }

                points.Add(v);
                temp = v;
            }

            return points;
        }
    }
}
