/*
 * Renders a DTM as one subdivision mesh entity in model space and lets the user flip an interior
 * triangle edge. Draw copies the vertices and triangles into the mesh's point and face lists
 * inside one transaction, then keeps the new entity's handle in _dMeshHandle. FlipEdge uses the
 * shared DrawBase helpers to swap the diagonal of two neighbouring triangles, then erases the
 * stored mesh and calls Draw again. GetMemento and SetMemento carry that handle into and out of a
 * MementoDtmObject, so after a restore the next flip erases the right entity.
 */
using Bricscad.ApplicationServices;
using DTM.Save;
using System;
using System.Collections.Generic;
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Utility;

namespace DTM.Draw
{
    public class DMeshDraw : DrawBase
    {
        // --- PRIVAT FELD ---
        private long _dMeshHandle = 0;

        // --- ÖFFENTLICHE METHODEN ---
        public override void Draw(DtmObject dtmObject)
        {
            // kein try-catch - über alle Katchberührungspunkte
            Document document = Application.DocumentManager.MdiActiveDocument;
            Database database = document.Database;

            using (Transaction transaction = database.TransactionManager.StartTransaction())
            {
                // Database to Transaction
                BlockTable blockTable = transaction.GetObject(database.BlockTableId, OpenMode.ForRead) as BlockTable;
                BlockTableRecord blockTableRecord = transaction.GetObject(blockTable[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

                Color color = GetDtmColor(dtmObject);

                // Triangle corners P0..P2 are used as positions in pointCollection, so they hit
                // the right vertices only when the order of dtmObject.Vertices.Values matches
                // those numbers.
                Point3dCollection pointCollection = new Point3dCollection();
                Int32Collection intCollection = new Int32Collection();

                // Add points
                foreach (Point3d point in dtmObject.Vertices.Values)
                {
                    pointCollection.Add(point);
                }

                // Add Faces
                foreach (TriangleDtm triangle in dtmObject.Triangles.Values)
                {
                    // Each face record is its corner count followed by the corner indexes, e.g. 3,
                    // 0, 1, 2 for a triangle on the first three points.
                    intCollection.Add(3);
                    intCollection.Add(triangle.P0);
                    intCollection.Add(triangle.P1);
                    intCollection.Add(triangle.P2);
                }

                using (SubDMesh subDMesh = new SubDMesh())
                {
                    subDMesh.SetDatabaseDefaults();
                    // Level 0 applies no smoothing, so the faces stay on the DTM points.
                    subDMesh.SetSubDMesh(pointCollection, intCollection, 0);
                    blockTableRecord.AppendEntity(subDMesh);
                    transaction.AddNewlyCreatedDBObject(subDMesh, true);

                    Helper.CreateAndAssignALayer("123_DGM_Gelände_" + dtmObject.Name, color);
                    subDMesh.Layer = "123_DGM_Gelände_" + dtmObject.Name;

                    // The handle is read after AppendEntity, once the mesh belongs to the
                    // database; FlipEdge later erases the entity through it.
                    _dMeshHandle = subDMesh.ObjectId.Handle.Value;
                }

                transaction.Commit();
            }
        }

        /// <summary>
        /// The colour depends on the DTM's position i in DtmManager's list and cycles through four
        /// colours by i % 4. For example, the sixth entry (i = 5) gets the second colour. A name
        /// that is not in the list gets the first colour.
        /// </summary>
        private Color GetDtmColor(DtmObject dtmObject)
        {
            List<DtmObjectInfo> dtmInfoList = DtmManager.Instance.GetDtmListInfo();
            for (int i = 0; i < dtmInfoList.Count; i++)
            {
                if (dtmObject.Name == dtmInfoList[i].Name)
                {
                    if (i % 4 == 0)
                        return Color.FromRgb(51, 204, 0);
                    else if (i % 4 == 1)
                        return Color.FromRgb(255, 127, 0);
                    else if (i % 4 == 2)
                        return Color.FromRgb(0, 153, 204);
                    else if (i % 4 == 3)
                        return Color.FromRgb(0, 76, 76);
                }
            }
            return Color.FromRgb(51, 204, 0);
        }

        public override void FlipEdge(DtmObject dtmObject, Point2d clickPoint, long handle)
        {
            // 1) Hole Edge
            int edgeIndex = GetEdgeByPoint(dtmObject, clickPoint);
            EdgeDtm edge = dtmObject.EdgesArray[edgeIndex];

            // 2) Finde zu editierende Dreieck
            List<TriangleDtm> triangles = new List<TriangleDtm>();
            List<int> indexes = new List<int>();
            foreach (var keyValue in dtmObject.Triangles)
            {
                if (DoesTriangleContainsEdge(keyValue.Value, edge))
                {
                    triangles.Add(keyValue.Value);
                    indexes.Add(keyValue.Key);
                }
            }

            // 2.1) Kann nicht geändert werden, wenn am Rand
            if (triangles.Count != 2)
                return;
            // Only an edge shared by exactly two triangles gets here; the new edge joins the two
            // vertices opposite the old one.
            EdgeDtm newEdge = GetNewEdge(triangles[0], triangles[1], edge, dtmObject);

            // 2.2) Kann nicht geändert werden, wenn die Linie könnte nicht geflippt werden
            bool doIntersect = Helper.DoLineSegmentsIntersect(edge.Point1.X, edge.Point1.Y, edge.Point2.X, edge.Point2.Y,
                newEdge.Point1.X, newEdge.Point1.Y, newEdge.Point2.X, newEdge.Point2.Y);
            // If the old and new diagonals do not cross in XY, the four points form a non-convex
            // quad and flipping would make overlapping triangles, so the flip is skipped.
            if (!doIntersect)
                return;

            // 3) Drei Punkte und zwei Dreiecke im Array und in der Zeichnung editieren
            ChangeTrianglePoints(triangles[0], edge, newEdge, true);
            ChangeTrianglePoints(triangles[1], edge, newEdge, false);
            // The edge object is updated in place, so EdgesArray now holds the new diagonal and a
            // later click can find it.
            edge.P1 = newEdge.P1;
            edge.P2 = newEdge.P2;
            edge.Point1 = newEdge.Point1;
            edge.Point2 = newEdge.Point2;

            // The whole mesh is replaced rather than patched: the old entity is erased by its
            // handle, and Draw rebuilds it and stores the new handle.
            Helper.EraseObject(_dMeshHandle);
            this.Draw(dtmObject);
        }

        public override void GetMemento(MementoDtmObject memento)
        {
            memento.DMeshHandle = _dMeshHandle;
        }

        public override void SetMemento(MementoDtmObject memento)
        {
            _dMeshHandle = memento.DMeshHandle;
        }
    }
}
