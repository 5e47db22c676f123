/*
 * Draws a DTM's edges as separate lines in model space, on a layer named after the DTM, and
 * records which line belongs to which edge index. FlipEdge uses that record to find the clicked
 * edge. It swaps the edge for the other diagonal of its two adjacent triangles when the diagonals
 * cross, then replaces the drawn line. The record can be handed to and restored from a memento.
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
	public class LinesDraw : DrawBase
	{
        /// <summary>
        /// Maps a drawn line's handle value to its index in EdgesArray; Draw fills it, and FlipEdge
        /// moves an entry to the handle of the replacing line.
        /// </summary>
        private Dictionary<long, int> _drawnEntitiesHandl = new Dictionary<long, int>();

        #region DrawBase implementations
        /// <summary>
        /// Draw lines
        /// </summary>
        /// <param name="dtmObject"></param>
		public override void Draw(DtmObject dtmObject)
		{
            EdgeDtm[] edges = dtmObject.EdgesArray;
            using (Transaction transaction = Helper.database.TransactionManager.StartTransaction())
            {
                BlockTable blockTable = transaction.GetObject(Helper.database.BlockTableId, OpenMode.ForRead) as BlockTable;
                BlockTableRecord blockTableRecord =
                        transaction.GetObject(blockTable[BlockTableRecord.ModelSpace], OpenMode.ForWrite)
                        as BlockTableRecord;

                // The color depends only on the DTM's position in the manager's list, so it is
                // computed once before the loop.
                Color color = GetDtmColor(dtmObject);
                for (int i = 0; i < edges.Length; i++)
                {
                    Line line = new Line(edges[i].Point1, edges[i].Point2);
                    blockTableRecord.AppendEntity(line);
                    transaction.AddNewlyCreatedDBObject(line, true);

                    Helper.CreateAndAssignALayer("123_DGM_Gelände_" + dtmObject.Name, color);
                    line.Layer = "123_DGM_Gelände_" + dtmObject.Name;

                    // Read after the line is appended and registered with the transaction, so the
                    // line has its ObjectId and handle.
                    _drawnEntitiesHandl.Add(line.ObjectId.Handle.Value, i);
                }

                transaction.Commit();
            }

        }
        /// <summary>
        /// Cycles four colors by the DTM's index in the manager's list, e.g. index 5 gives 5 % 4 =
        /// 1, the (255, 127, 0) color. A name not found in the list falls back to the index-0
        /// color.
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
        /// Flips the edge of the drawn line
        /// </summary>
        /// <param name="dtmObject"></param>
        /// <param name="clickPoint"></param>
        /// <param name="handle"></param>
		public override void FlipEdge(DtmObject dtmObject, Point2d clickPoint, long handle)
		{
            // Throws KeyNotFoundException if the handle is not one recorded by this instance's
            // Draw or a later flip.
            EdgeDtm edge = dtmObject.EdgesArray[_drawnEntitiesHandl[handle]];

            List<TriangleDtm> triangles = new List<TriangleDtm>();

            foreach (var t in dtmObject.Triangles)
            {
                if (DoesTriangleContainsEdge(t.Value, edge))
                {
                    triangles.Add(t.Value);
                }
            }

            // Only an edge shared by exactly two triangles can be flipped; edges on the outer
            // boundary are left alone.
            if (triangles.Count != 2) return;

            EdgeDtm newEdge = GetNewEdge(triangles[0], triangles[1], edge, dtmObject);
            // Flips only when the current edge and the opposite diagonal cross in plan (X, Y), as
            // in a convex quadrilateral; otherwise the new triangles would overlap.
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
            // The EdgeDtm is changed in place, so its index in EdgesArray, and with it the map
            // entry, keeps describing the same edge slot.
            edge.Point1 = newEdge.Point1;
            edge.Point2 = newEdge.Point2;

            // The old line is erased and a new one drawn rather than edited, so its map entry has
            // to move to the new handle.
            Helper.EraseObject(handle);

            long drawnLineHandle = Helper.DrawLineRetHandle(newEdge.Point1, newEdge.Point2);

            // Keeps the same edge index under the new handle, so a later click on the new line
            // finds this edge again.
            int tmp = _drawnEntitiesHandl[handle];
            _drawnEntitiesHandl.Remove(handle);
            _drawnEntitiesHandl.Add(drawnLineHandle, tmp);
		}

        /// <summary>
        /// Saves memento
        /// </summary>
        /// <param name="memento"></param>
        public override void GetMemento(MementoDtmObject memento)
        {
            memento.DrawnEntitiesLines = _drawnEntitiesHandl;  
        }

        /// <summary>
        /// Sets memento
        /// </summary>
        /// <param name="memento"></param>
        public override void SetMemento(MementoDtmObject memento)
        {
            // Replaces the map, so later FlipEdge calls resolve handles against the restored
            // drawing.
            _drawnEntitiesHandl = memento.DrawnEntitiesLines;
        }
        #endregion
    }
}
