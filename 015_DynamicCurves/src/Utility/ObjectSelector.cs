/*
 * Wraps the interactive prompts on Helper.editor and reads picked entities through
 * Helper.database, so both must point at a document before any call. A cancel returns a marker
 * instead of throwing: an empty set, a -99 handle with the origin, a null line, or ObjectId.Null.
 * The line and polyline prompts repeat until the user picks a valid entity or cancels.
 */
using Bricscad.EditorInput;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Utility
{
    /// <summary>Prompts of the shared helpers, on Helper.editor.</summary>
    public static class ObjectSelector
    {
        /// <summary>Selected entities; an empty set when the selection is cancelled.</summary>
        public static SelectionSet SelectMultipleEntities()
        {
            PromptSelectionResult result = Helper.editor.GetSelection();
            // A cancelled prompt yields an empty set rather than null, so callers can iterate
            // without a check.
            return result.Status == PromptStatus.OK ? result.Value : SelectionSet.FromObjectIds(new ObjectId[0]);
        }

        /// <summary>The pick point of one entity; handle gets the entity's handle, or -99 on cancel.</summary>
        public static Point3d SelectEntity(ref long handle)
        {
            PromptEntityResult result = Helper.editor.GetEntity(new PromptEntityOptions("\nSelect entity: "));
            if (result.Status != PromptStatus.OK)
            {
                // Callers must test for -99 before using the handle, because the returned origin
                // is not a picked point.
                handle = -99;
                return Point3d.Origin;
            }
            handle = result.ObjectId.Handle.Value;
            return result.PickedPoint;
        }

        /// <summary>A picked line (LINE entity); null on cancel.</summary>
        public static LineInfo SelectLine()
        {
            while (true)
            {
                PromptEntityResult result = Helper.editor.GetEntity(new PromptEntityOptions("\nSelect line: "));
                if (result.Status != PromptStatus.OK)
                    return null;
                using (Transaction tr = Helper.database.TransactionManager.StartTransaction())
                {
                    // The end points are copied into the LineInfo before the read-only transaction
                    // closes.
                    if (tr.GetObject(result.ObjectId, OpenMode.ForRead) is Line line)
                        return new LineInfo(line.StartPoint, line.EndPoint);
                }
                Helper.editor.WriteMessage("\nSelected entity is not a line!");
            }
        }

        public static Point2d SelectPoint()
        {
            PromptPointResult result = Helper.editor.GetPoint(new PromptPointOptions("\nSelect point: "));
            // Z is dropped here, and only X and Y are kept.
            return new Point2d(result.Value.X, result.Value.Y);
        }

        /// <summary>A picked polyline (LW, 2D or 3D); ObjectId.Null on cancel.</summary>
        public static ObjectId SelectPolylineObjectId()
        {
            while (true)
            {
                PromptEntityResult result = Helper.editor.GetEntity(new PromptEntityOptions("\nSelect polyline: "));
                if (result.Status != PromptStatus.OK)
                    return ObjectId.Null;
                // IsAnyPolyline accepts LW, 2D and 3D polylines; any other entity prints a message
                // and prompts again.
                if (PolylineReader.IsAnyPolyline(result.ObjectId))
                    return result.ObjectId;
                Helper.editor.WriteMessage("\nSelected entity is not a polyline!");
            }
        }
    }
}
