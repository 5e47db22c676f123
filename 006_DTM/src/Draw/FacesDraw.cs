/*
 * Renders a DTM as one separate 3D face per triangle on a layer named after the DTM, and keeps
 * each face's handle under its triangle id. CreateTriangles turns the triangle table into corner
 * coordinates, leaving out triangles with a side longer than DrawOptions.MaxSideLength when that
 * limit is non-zero. Draw adds the faces in a single transaction. FlipEdge rewrites two
 * neighbouring triangles through the DrawBase helpers and uses the handle map to replace only
 * their two faces. The map passes through GetMemento and SetMemento, so a restored drawing can
 * still be edited.
 */
using Bricscad.ApplicationServices;
using DTM.DTM;
using DTM.Save;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Utility;

namespace DTM.Draw
{
    public class FacesDraw : DrawBase
    {
        // --- PRIVAT FELD ---
        private Dictionary<int, long> _drawnEntitiesHandl = new Dictionary<int, long>();

        // --- ÖFFENTLICHE METHODEN ---
        public List<SimpleTriangle> CreateTriangles(DtmObject dtmObject)
        {
            List<SimpleTriangle> trianglePointsList = new List<SimpleTriangle>();

            foreach (KeyValuePair<int, TriangleDtm> triangleKeyValue in dtmObject.Triangles)
            {
                // A limit of 0 turns the filter off. The coordinates of the result come from
                // dtmObject.Vertices, while the size test reads the triangle's own Point0..Point2.
                if (DrawOptions.MaxSideLength != 0)
                {
                    if (IsTriangleSizeLarger(triangleKeyValue.Value))
                        continue;
                }

                TriangleDtm triangle = triangleKeyValue.Value;
                // TriangleId keeps the dictionary key, so Draw can store the face handle under it.
                trianglePointsList.Add(new SimpleTriangle(dtmObject.Vertices[triangle.P0], dtmObject.Vertices[triangle.P1], dtmObject.Vertices[triangle.P2]) { TriangleId = triangleKeyValue.Key });
            }
            return trianglePointsList;
        }

        public override void Draw(DtmObject dtmObject)
        {
            // kein try-catch - über alle Katchberührungspunkte
            Document document = Application.DocumentManager.MdiActiveDocument;
            Database database = document.Database;

            using (Transaction transaction = database.TransactionManager.StartTransaction())
            {
                // 1) Database to Transaction
                BlockTable blockTable = transaction.GetObject(database.BlockTableId, OpenMode.ForRead) as BlockTable;
                BlockTableRecord blockTableRecord = transaction.GetObject(blockTable[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

                Color color = GetDtmColor(dtmObject);

                List<SimpleTriangle> triangles = CreateTriangles(dtmObject);

                foreach (SimpleTriangle trianglePoints in triangles)
                {
                    // 2) Faces (Dreieck) erstellen
                    using (Face f = new Face(trianglePoints.P0, trianglePoints.P1, trianglePoints.P2, true, true, true, true))
                    {
                        blockTableRecord.AppendEntity(f);
                        transaction.AddNewlyCreatedDBObject(f, true);

                        // 3) Neue Layer (falls nötig) erstellen und neue Farbe zuordnen
                        Helper.CreateAndAssignALayer("123_DGM_Gelände_" + dtmObject.Name, color);
                        f.Layer = "123_DGM_Gelände_" + dtmObject.Name;

                        // 4) Handl für das jeweilige Face erstellen (für drawnEntitiesHandl)
                        _drawnEntitiesHandl.Add(trianglePoints.TriangleId, f.ObjectId.Handle.Value);
                    }
                }
                transaction.Commit();
            }
        }

        /// <summary>
        /// Uses the same colour choice as DMeshDraw: the DTM's position i in DtmManager's list
        /// picks one of four colours by i % 4, e.g. i = 6 gives the third. Names not in the list
        /// get the first colour.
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

        /// <summary>
        /// A triangle counts as too large when any of its three 3D side lengths exceeds the limit;
        /// a side exactly equal to the limit is still drawn.
        /// </summary>
        private bool IsTriangleSizeLarger(TriangleDtm triangle)
        {
            if (Helper.DistanceBetween3dPoints(triangle.Point0, triangle.Point1) > DrawOptions.MaxSideLength)
                return true;
            else if (Helper.DistanceBetween3dPoints(triangle.Point1, triangle.Point2) > DrawOptions.MaxSideLength)
                return true;
            else if (Helper.DistanceBetween3dPoints(triangle.Point2, triangle.Point0) > DrawOptions.MaxSideLength)
                return true;
            return false;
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
            // The new diagonal joins the two vertices opposite the clicked edge.
            EdgeDtm newEdge = GetNewEdge(triangles[0], triangles[1], edge, dtmObject);

            // 2.2) Kann nicht geändert werden, wenn die Linie könnte nicht geflippt werden
            bool doIntersect = Helper.DoLineSegmentsIntersect(edge.Point1.X, edge.Point1.Y, edge.Point2.X, edge.Point2.Y,
                newEdge.Point1.X, newEdge.Point1.Y, newEdge.Point2.X, newEdge.Point2.Y);
            // The old and new diagonals must cross in XY, which means the quad formed by both
            // triangles is convex; otherwise the flip is dropped.
            if (!doIntersect)
                return;

            // 3) Drei Punkte und zwei Dreiecke im Array und in der Zeichnung editieren
            ChangeTrianglePoints(triangles[0], edge, newEdge, true);
            ChangeTrianglePoints(triangles[1], edge, newEdge, false);
            // Updates the edge object itself, so EdgesArray holds the flipped diagonal.
            edge.P1 = newEdge.P1;
            edge.P2 = newEdge.P2;
            edge.Point1 = newEdge.Point1;
            edge.Point2 = newEdge.Point2;

            // Only drawn triangles have a handle; those filtered out by MaxSideLength have no
            // face to erase.
            if (_drawnEntitiesHandl.TryGetValue(indexes[0], out long oldHandl_1))
                Helper.EraseObject(oldHandl_1);
            if (_drawnEntitiesHandl.TryGetValue(indexes[1], out long oldHandl_2))
                Helper.EraseObject(oldHandl_2);
            // Only the two changed faces are redrawn from the rewritten corner coordinates. The
            // indexer adds or overwrites their handles, so a triangle that had been filtered out
            // now gets one.
            long handl_1 = Helper.DrawFace(triangles[0].Point0, triangles[0].Point1, triangles[0].Point2);
            long handl_2 = Helper.DrawFace(triangles[1].Point0, triangles[1].Point1, triangles[1].Point2);
            _drawnEntitiesHandl[indexes[0]] = handl_1;
            _drawnEntitiesHandl[indexes[1]] = handl_2;
        }

        public override void GetMemento(MementoDtmObject memento)
        {
            // Stores the face handle map in the memento, so a later SetMemento can restore it.
            memento.DrawnEntities = _drawnEntitiesHandl;
        }

        public override void SetMemento(MementoDtmObject memento)
        {
            // Replaces the map with the restored one, so later flips erase the faces it lists.
            _drawnEntitiesHandl = memento.DrawnEntities;
        }
    }
}
