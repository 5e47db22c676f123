/*
 * Draws a DTM as one PolyFaceMesh on a layer named after the DTM. Every vertex becomes a mesh
 * vertex. Each triangle becomes a face record unless a nonzero DrawOptions.MaxSideLength excludes
 * it. Triangle keys are mapped to the handles of their face records. FlipEdge swaps an edge for
 * the other diagonal of its two triangles and then uses this map to rewrite the vertex indices of
 * those two faces. The map can be saved to and restored from a memento.
 */
using System.Collections.Generic;
using Teigha.Geometry;
using Teigha.DatabaseServices;

using Utility;
using Teigha.Colors;
using DTM.DTM;
using DTM.Save;

namespace DTM.Draw
{
    /// <summary>
    /// Class for drawing mesh
    /// </summary>
	public class PolyFaceDraw : DrawBase
	{
        /// <summary>
        /// Set by Draw to the handle value of the mesh it creates; stays 0 until then.
        /// </summary>
        private long _polyFaceMeshHandle = 0;
        /// <summary>
        /// Maps a triangle's key in dtmObject.Triangles to its face record's handle value;
        /// triangles skipped for size have no entry. Draw fills it with Add, which throws if a key
        /// is already present.
        /// </summary>
        private Dictionary<int, long> _drawnFacesHandl = new Dictionary<int, long>();
        #region DrawBase implementations
        /// <summary>
        /// Draws a dtm mesh
        /// </summary>
        /// <param name="dtmObject"></param>
		public override void Draw(DtmObject dtmObject)
		{
            // Draw uses the active document's database, while FlipEdge goes through
            // Helper.database.
            Bricscad.ApplicationServices.Document acadDoc = Bricscad.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            Database database = acadDoc.Database;

            using (Transaction transaction = database.TransactionManager.StartTransaction())
            {
                BlockTable blockTable = transaction.GetObject(database.BlockTableId, OpenMode.ForRead) as BlockTable;
                BlockTableRecord blockTableRecord =
                        transaction.GetObject(blockTable[BlockTableRecord.ModelSpace], OpenMode.ForWrite)
                        as BlockTableRecord;
                PolyFaceMesh faceMesh = new PolyFaceMesh();
                faceMesh.SetDatabaseDefaults();
                blockTableRecord.AppendEntity(faceMesh);
                transaction.AddNewlyCreatedDBObject(faceMesh, true);

                Color color = GetDtmColor(dtmObject);

                Helper.CreateAndAssignALayer("123_DGM_Gelände_" + dtmObject.Name, color);
                faceMesh.Layer = "123_DGM_Gelände_" + dtmObject.Name;

                _polyFaceMeshHandle = faceMesh.ObjectId.Handle.Value;

                // Face records refer to vertices by their append position, so the enumeration
                // order of Vertices.Values must match the vertex indices stored in the triangles.
                foreach (var vertex in dtmObject.Vertices.Values)
                {
                    PolyFaceMeshVertex faceVertex = new PolyFaceMeshVertex(vertex);
                    faceMesh.AppendVertex(faceVertex);
                    transaction.AddNewlyCreatedDBObject(faceVertex, true);

                    Helper.CreateAndAssignALayer("123_DGM_Gelände_" + dtmObject.Name, color);
                    faceVertex.Layer = "123_DGM_Gelände_" + dtmObject.Name;
                }

                foreach (var t in dtmObject.Triangles)
                {
                    // check max side length
                    if (DrawOptions.MaxSideLength != 0 && IsTriangleSizeLarger(t.Value))
                    {
                        // A MaxSideLength of 0 turns the check off. Otherwise a triangle with a
                        // side longer than the limit gets no face and no map entry, so FlipEdge
                        // later refuses any edge next to it.
                        continue;
                    }

                    // Print
                    FaceRecord faceRecord = new FaceRecord((short)(t.Value.P0 + 1), (short)(t.Value.P1 + 1), (short)(t.Value.P2 + 1), 0);
                    faceMesh.AppendFaceRecord(faceRecord);
                    transaction.AddNewlyCreatedDBObject(faceRecord, true);

                    Helper.CreateAndAssignALayer("123_DGM_Gelände_" + dtmObject.Name, color);
                    faceRecord.Layer = "123_DGM_Gelände_" + dtmObject.Name;

                    // Keyed by the triangle's dictionary key, the same key FlipEdge collects when
                    // it searches for the triangles around an edge.
                    _drawnFacesHandl.Add(t.Key, faceRecord.ObjectId.Handle.Value);
                }

                transaction.Commit();
            }
		}

        /// <summary>
        /// Same four-color cycle as LinesDraw: the DTM's list index modulo 4 picks the color, and
        /// an unlisted name gets the first one.
        /// </summary>
        private Color GetDtmColor(DtmObject dtmObject)
        {
            List<DtmObjectInfo> result = DtmManager.Instance.GetDtmListInfo();

            for (int i = 0; i < result.Count; i++)
            {
                if (dtmObject.Name == result[i].Name)
                {
                    if (i % 4 == 0)
                    {
                        return Color.FromRgb(51, 204, 0);
                    }
                    else if (i % 4 == 1)
                    {
                        return Color.FromRgb(255, 127, 0);

                    }
                    else if (i % 4 == 2)
                    {
                        return Color.FromRgb(0, 153, 204);

                    }
                    else if (i % 4 == 3)
                    {
                        return Color.FromRgb(0, 76, 76);

                    }
                }
            }

            return Color.FromRgb(51, 204, 0);
        }

        /// <summary>
        /// Checks if triangle max side length is appropriate
        /// </summary>
        /// <param name="triangle"></param>
        /// <returns></returns>
        private bool IsTriangleSizeLarger(TriangleDtm triangle)
        {
            // Returns true as soon as one of the three sides, measured with
            // Helper.DistanceBetween3dPoints, exceeds MaxSideLength; a side exactly equal to the
            // limit does not count.
            if (Helper.DistanceBetween3dPoints(triangle.Point0, triangle.Point1) > DrawOptions.MaxSideLength)
            {
                return true;
            }
            else if (Helper.DistanceBetween3dPoints(triangle.Point1, triangle.Point2) > DrawOptions.MaxSideLength)
            {
                return true;
            }
            else if (Helper.DistanceBetween3dPoints(triangle.Point2, triangle.Point0) > DrawOptions.MaxSideLength)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Flips the edge nearest to the click point
        /// </summary>
        /// <param name="dtmObject"></param>
        /// <param name="clickPoint"></param>
        /// <param name="handle"></param>
		public override void FlipEdge(DtmObject dtmObject, Point2d clickPoint, long handle)
		{
            // The edge is chosen from the click point here, and the handle argument is not used,
            // unlike in LinesDraw.
            int edgeIndex = GetEdgeByPoint(dtmObject, clickPoint);

            EdgeDtm edge = dtmObject.EdgesArray[edgeIndex];

            List<TriangleDtm> triangles = new List<TriangleDtm>();
            List<int> trianglesIndexes = new List<int>();
            foreach (var t in dtmObject.Triangles)
            {
                if (DoesTriangleContainsEdge(t.Value, edge))
                {
                    triangles.Add(t.Value);
                    trianglesIndexes.Add(t.Key);
                }
            }

            // Requires exactly two triangles on the edge. Both must also have a drawn face, since
            // a face skipped for size cannot be rewritten below.
            if (triangles.Count != 2) return;
            if (!_drawnFacesHandl.ContainsKey(trianglesIndexes[0]) || !_drawnFacesHandl.ContainsKey(trianglesIndexes[1])) return;

            EdgeDtm newEdge = GetNewEdge(triangles[0], triangles[1], edge, dtmObject);
            // Flips only when the old edge and the opposite diagonal cross in plan (X, Y);
            // otherwise the two new triangles would overlap.
            if (!Helper.DoLineSegmentsIntersect(edge.Point1.X, edge.Point1.Y, edge.Point2.X, edge.Point2.Y,
                       newEdge.Point1.X, newEdge.Point1.Y, newEdge.Point2.X, newEdge.Point2.Y))
            {
                return;
            }

            // Change triangles
            ChangeTrianglePoints(triangles[0], edge, newEdge, true);
            ChangeTrianglePoints(triangles[1], edge, newEdge, false);

            //Changing edges drawing
            edge.P1 = newEdge.P1;
            edge.P2 = newEdge.P2;
            edge.Point1 = newEdge.Point1;
            // The EdgeDtm is updated in place, so its index in EdgesArray now refers to the new
            // diagonal.
            edge.Point2 = newEdge.Point2;

            // The triangles have already been changed in the model. Each of the two face records
            // is reopened by its stored handle, and its three indices are rewritten 1-based as in
            // Draw; the mesh vertices themselves are untouched.
            using (Transaction transaction = Helper.database.TransactionManager.StartTransaction())
            {
                ObjectId idFaceRecord = Helper.database.GetObjectId(false, new Handle(_drawnFacesHandl[trianglesIndexes[0]]), 0);
                FaceRecord faceRecord = transaction.GetObject(idFaceRecord, OpenMode.ForWrite) as FaceRecord;

                faceRecord.SetVertexAt(0, (short)(triangles[0].P0 + 1));
                faceRecord.SetVertexAt(1, (short)(triangles[0].P1 + 1));
                faceRecord.SetVertexAt(2, (short)(triangles[0].P2 + 1));

                idFaceRecord = Helper.database.GetObjectId(false, new Handle(_drawnFacesHandl[trianglesIndexes[1]]), 0);
                faceRecord = transaction.GetObject(idFaceRecord, OpenMode.ForWrite) as FaceRecord;

                faceRecord.SetVertexAt(0, (short)(triangles[1].P0 + 1));
                faceRecord.SetVertexAt(1, (short)(triangles[1].P1 + 1));
                faceRecord.SetVertexAt(2, (short)(triangles[1].P2 + 1));

                transaction.Commit();
            }
        }

        /// <summary>
        /// Saves memento
        /// </summary>
        /// <param name="memento"></param>
        public override void GetMemento(MementoDtmObject memento)
        {
            // Stores this instance's face map in the memento, so SetMemento can restore it later.
            memento.DrawnEntities = _drawnFacesHandl;   
        }

        /// <summary>
        /// Sets memento
        /// </summary>
        /// <param name="memento"></param>
        public override void SetMemento(MementoDtmObject memento)
        {
            // Replaces the face map, so later flips find face records by the restored handles.
            _drawnFacesHandl = memento.DrawnEntities;
        }
        #endregion
    }
}
