/*
 * Turns one arc, either an Arc entity or an arc segment of a lightweight Polyline, into a new 3D
 * polyline in model space. The new polyline follows the arc in plan while its height changes
 * linearly. The user picks the arc near the end to start from, then a point or block for the start
 * height, a point or block for the end height, and a spacing along the arc. Vertices are placed at
 * that spacing from the nearer end, and the last one is snapped to the far end at the end height.
 * Each step opens its own short transaction, and only the final one writes and commits.
 */
using System;
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using CadPlugin.My;
using ObjectType = Profiler.Enums.ObjectType;

namespace CadPlugin.Commands
{
    class Bogen3d
    {

        /// <summary>
        /// Failures go through ThrowException. Its UnsuportedOperationException is caught below and
        /// its message written to the command line, while every other exception, including
        /// cancellation and the rejected interval, ends the command silently.
        /// </summary>
        public static void ArcTo3dPolyline(Document document)
        {
            Editor ed = document.Editor;
            Database db = document.Database;
            try
            {
                PromptEntityOptions peoSource = new PromptEntityOptions("Wähle Anfangsbereich des Bogens");
                PromptEntityResult perSource = ed.GetEntity(peoSource);
                if (perSource.Status == PromptStatus.Cancel) { return; }
                if (perSource.Status != PromptStatus.OK) { ThrowException(perSource.Status); }
                Point3d? start = perSource.PickedPoint;
                Point3d? end = null;
                // val1 and val2 are the distances along the picked curve where the arc begins and
                // ends, and len is the arc's length; for an Arc they are 0, its length and its
                // length.
                double val1 = 0, val2 = 0, len = 0, length;
                double intervall;
                bool arcEndIsNearer = false;
                Polyline pl = null;
                Arc acr = null;
                CircularArc3d cr = null;
                ObjectType otAcr = ObjectType.ARC;

                using (var transaction = db.TransactionManager.StartTransaction())
                {
                    DBObject obj = transaction.GetObject(perSource.ObjectId, OpenMode.ForRead);
                    if (obj as Arc != null) { otAcr = ObjectType.ARC; }
                    else if (obj as Polyline != null) { otAcr = ObjectType.POLYLINE; }
                    else { ThrowException(PromptStatus.Error, "Bogen oder Polylinie auswählen"); }
                }
                if (otAcr == ObjectType.POLYLINE)
                {
                    using (Teigha.DatabaseServices.Transaction contextTransaction = db.TransactionManager.StartTransaction())
                    {
                        pl = contextTransaction.GetObject(perSource.ObjectId, OpenMode.ForRead) as Polyline;
                        start = pl.GetClosestPointTo(start.Value, false);
                        try
                        {
                            // The integer part of the parameter at the picked point is the index
                            // of the segment it lies on; e.g. a parameter of 2.4 selects segment
                            // 2, running from the distance at vertex 2 to the distance at vertex
                            // 3. Any exception from these calls stops the command with a message.
                            double parameter = pl.GetParameterAtPoint(pl.GetClosestPointTo(perSource.PickedPoint, false));
                            cr = pl.GetArcSegmentAt((int)parameter);
                            val1 = pl.GetDistanceAtParameter((int)parameter);
                            val2 = pl.GetDistanceAtParameter((int)parameter + 1);
                            len = val2 - val1;
                        }catch (Exception) { ThrowException(PromptStatus.Error, "Problem mit gewählter Polylinie"); }
                    }
                }
                else if (otAcr == ObjectType.ARC)
                {
                    using (Teigha.DatabaseServices.Transaction contextTransaction = db.TransactionManager.StartTransaction())
                    {
                        acr = contextTransaction.GetObject(perSource.ObjectId, OpenMode.ForRead) as Arc;
                        start = acr.GetClosestPointTo(start.Value, false);
                        length = len = val2 = acr.Length;
                    }
                    val1 = 0;
                }
                else { ThrowException(PromptStatus.Error, "Objekt ist nicht unterstützt!"); }
                if (otAcr == ObjectType.ARC)
                {
                    using (Teigha.DatabaseServices.Transaction contextTransaction = db.TransactionManager.StartTransaction())
                    {
                        acr = contextTransaction.GetObject(perSource.ObjectId, OpenMode.ForRead) as Arc;
                        double distanceStart = acr.GetDistAtPoint(start.Value);
                        // If the pick lies past the middle of the arc, the arc's end is the nearer
                        // end and vertices are laid out backwards from it; e.g. on an arc 10 long,
                        // a pick at 7 gives diff -2 and starts from the end.
                        double diff = len / 2 - distanceStart;
                        if (diff < 0) { start = acr.EndPoint; arcEndIsNearer = true; }
                        else { start = acr.StartPoint; }
                    }
                }
                else if (otAcr == ObjectType.POLYLINE)
                {
                    using (Teigha.DatabaseServices.Transaction contextTransaction = db.TransactionManager.StartTransaction())
                    {
                        pl = contextTransaction.GetObject(perSource.ObjectId, OpenMode.ForRead) as Polyline;
                        // Subtracting val1 turns the distance along the whole polyline into a
                        // distance within the picked segment, and cr supplies that segment's own
                        // end points.
                        double distanceStart = pl.GetDistAtPoint(start.Value) - val1;
                        double diff = len / 2 - distanceStart;
                        if (diff < 0) { start = cr.EndPoint; arcEndIsNearer = true; }
                        else { start = cr.StartPoint; }
                    }
                }
                else { ThrowException(PromptStatus.Error, "Objekt ist nicht unterstützt!"); }

                PromptEntityOptions peoSrc = new PromptEntityOptions("Wähle Anfangspunkt oder Block");
                PromptEntityResult perSrc = ed.GetEntity(peoSrc);
                if (perSrc.Status == PromptStatus.Cancel) { return; }
                if (perSrc.Status != PromptStatus.OK) { ThrowException(perSrc.Status); }
                using (Teigha.DatabaseServices.Transaction transaction = db.TransactionManager.StartTransaction())
                {
                    DBObject dbo = transaction.GetObject(perSrc.ObjectId, OpenMode.ForRead);
                    if (dbo as DBPoint == null && dbo as BlockReference == null) { ThrowException(PromptStatus.Error, "Objekt ist nicht unterstützt!"); }
                    if (dbo as DBPoint != null) { start = (dbo as DBPoint).Position; }
                    else { start = (dbo as BlockReference).Position; }
                }

                PromptEntityOptions peoDest = new PromptEntityOptions("Wähle Endpunkt oder Block");
                PromptEntityResult perDest = ed.GetEntity(peoDest);
                if (perDest.Status == PromptStatus.Cancel) { return; }
                if (perDest.Status != PromptStatus.OK) { ThrowException(perDest.Status); }
                using (Teigha.DatabaseServices.Transaction transaction = db.TransactionManager.StartTransaction())
                {
                    DBObject dbo = transaction.GetObject(perDest.ObjectId, OpenMode.ForRead);
                    if (dbo as DBPoint == null && dbo as BlockReference == null) { ThrowException(PromptStatus.Error, "Objekt ist nicht unterstützt!"); }
                    if (dbo as DBPoint != null) { end = (dbo as DBPoint).Position; }
                    else { end = (dbo as BlockReference).Position; }
                    // The start object is read again here, so start holds its position; only its Z
                    // is used below, since vertex X and Y come from the arc.
                    dbo = transaction.GetObject(perSrc.ObjectId, OpenMode.ForRead);
                    if (dbo as DBPoint == null && dbo as BlockReference == null) { ThrowException(PromptStatus.Error, "Objekt ist nicht unterstützt!"); }
                    if (dbo as DBPoint != null) { start = (dbo as DBPoint).Position; }
                    else { start = (dbo as BlockReference).Position; }
                }

                PromptDoubleResult pdr = ed.GetDouble(new PromptDoubleOptions(" Intervall"));
                if (pdr.Status== PromptStatus.Cancel) { return; }
                if (pdr.Status!= PromptStatus.OK) { ThrowException(pdr.Status); }
                intervall = pdr.Value;
                // A negative or zero interval or one longer than the arc is rejected.
                if (intervall <= 0 || intervall > len) { throw new InvalidDataException(); }

                // The height difference between the two chosen objects is spread evenly over the
                // intervals.
                double diffZ= end.Value.Z - start.Value.Z;
                double intervalls = (double)len / intervall;
                double diffIntervalls = intervalls - (int)intervalls;
                // count is len / intervall rounded up, where a fractional part below 0.0001 counts
                // as exact; e.g. len 10 and intervall 3 give 3.333, so count is 4, while intervall
                // 2.5 gives exactly 4.
                int count = (int)intervalls + ((int)(diffIntervalls * 10000) == 0 ? 0 : 1);
                double diffZNext = diffZ / count;
                double newZ = (double)start.Value.Z;
                // Vertices start at the segment's start distance, or at its end distance when the
                // end is nearer, and len1store steps toward the other end.
                double len1store = val1;
                if (arcEndIsNearer) { len1store = val2; }

                using (Teigha.DatabaseServices.Transaction transaction = db.TransactionManager.StartTransaction())
                {
                    BlockTable blockTable = transaction.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                    BlockTableRecord blockTableRecord = transaction.GetObject(blockTable[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;
                    Polyline3d polyLine = new Polyline3d();
                    blockTableRecord.AppendEntity(polyLine);
                    transaction.AddNewlyCreatedDBObject(polyLine, true);
                    // Only the cast that matches the picked type returns an object; the other
                    // yields null and is not reached because otAcr selects the branch.
                    acr = transaction.GetObject(perSource.ObjectId, OpenMode.ForRead) as Arc;
                    pl = transaction.GetObject(perSource.ObjectId, OpenMode.ForRead) as Polyline;
                    // count + 1 vertices are added: for len 10 and intervall 3 the distances are
                    // 0, 3, 6, 9 and 10, with Z rising by diffZ / 4 each step and the last vertex
                    // at the end height.
                    for (int i = 0; i <= count; i++)
                    {
                        Point3d? pNext = null;
                        if (otAcr == ObjectType.ARC) { pNext = acr.GetPointAtDist(len1store); }
                        else if (otAcr == ObjectType.POLYLINE) { pNext = pl.GetPointAtDist(len1store); }
                        // The vertex Z is newZ, independent of the curve's own elevation.
                        pNext = new Point3d(pNext.Value.X, pNext.Value.Y, newZ);
                        polyLine.AppendVertex(new PolylineVertex3d(pNext.Value));
                        len1store += (arcEndIsNearer ? -1 : 1) * intervall;
                        newZ += diffZNext;
                        // Before the last pass, the distance and Z are set to the far end of the
                        // segment and the end object's Z, so the final vertex lands exactly there
                        // rather than at a multiple of intervall.
                        if (i + 1 == count) { len1store = val2; if (arcEndIsNearer) { len1store = val1; }
                            newZ = (double)end.Value.Z; }
                    }
                    transaction.Commit();
                }
            }
            catch(UnsuportedOperationException ex)
            {
                ed.WriteMessage(ex.message + "\n");
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Turns a prompt status into an exception: Cancel raises CanceledOperationException, and
        /// any other status raises UnsuportedOperationException with the given message, so the
        /// method never returns normally.
        /// </summary>
        static void ThrowException(PromptStatus status, string message="")
        {
            switch (status)
            {
                case PromptStatus.Cancel:
                    throw new CanceledOperationException();
                default:
                    break;
            }
            throw new UnsuportedOperationException(message);
        }
    }
}
