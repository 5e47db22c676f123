/*
 * Looks up, loads and creates linetypes in a drawing's linetype table. GetLineTypeId is the main
 * path: in one transaction it tries to load a missing linetype from the standard .lin files, then
 * finds the id in a second transaction, which sees the record the first one committed.
 * CreateLineType builds a custom dash pattern when no linetype of that name exists yet. The other
 * methods only list names or test for one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Forms;

using Bricscad.ApplicationServices;
using Bricscad.DatabaseServices;

using Teigha.DatabaseServices;

using Exception = System.Exception;

namespace CadPlugin.Common;

public static class CADLineTypeHelper
{
    /// <summary>
    /// A null doc falls back to the active document. Names are returned in table order, and nothing
    /// is committed.
    /// </summary>
    public static List<string> GetLineTypes(this Document doc)
    {
        if (doc == null)
            doc = Bricscad.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
        List<string> result = new();
        Document doc1 = doc;
        Database db = doc1.Database;
        using (Transaction tr = db.TransactionManager.StartTransaction())
        {
            LinetypeTable lt = tr.GetObject(db.LinetypeTableId, OpenMode.ForRead) as LinetypeTable;
            foreach (ObjectId layerId in lt)
            {
                LinetypeTableRecord ltr = tr.GetObject(layerId, OpenMode.ForRead) as LinetypeTableRecord;
                result.Add(ltr.Name);
            }
        }

        return result;
    }

    public static bool CheckLinetype(Database db, string name)
    {
        using Transaction tr = db.TransactionManager.StartTransaction();
        LinetypeTable lt = (LinetypeTable)tr.GetObject(db.LinetypeTableId, OpenMode.ForRead);
        return lt.Has(name);
    }

    public static ObjectId GetLineTypeId(this Database db, string name)
    {
        ObjectId result = ObjectId.Null;
        using (Transaction tr = db.TransactionManager.StartTransaction())
        {
            LinetypeTable lT = (LinetypeTable)tr.GetObject(db.LinetypeTableId, OpenMode.ForWrite);
            string[] resourcesFiles = new string[] {"iso.lin", "default.lin"};
            bool isLoaded = false;
            // Loading happens only for a missing name. Each file is tried in turn, a load that
            // throws moves on to the next file, and the first success stops the loop. For example,
            // a name absent from iso.lin but present in default.lin is loaded by the second
            // attempt.
            if (!lT.Has(name))
            {
                foreach (string file in resourcesFiles)
                {
                    try
                    {
                        db.LoadLineTypeFile(name, file);
                        isLoaded = true;
                        break;
                    }
                    catch (Exception)
                    {
                        continue;
                    }
                }

                // If neither file has the linetype, the user is told, and the lookup below
                // searches for Continuous instead.
                if (!isLoaded)
                {
                    MessageBox.Show("Selected linetype can't be found. Assigned \"Continuos\" linetype");
                    name = "Continuous";
                }

                // Commit runs only in this branch. When the name already existed, the transaction
                // is disposed with no changes.
                tr.Commit();
            }
        }

        using (Transaction tr = db.TransactionManager.StartTransaction())
        {
            LinetypeTable lT = (LinetypeTable)tr.GetObject(db.LinetypeTableId, OpenMode.ForWrite);
            bool isAssigned = false;
            foreach (ObjectId linetypeId in lT)
            {
                LinetypeTableRecord ltr = tr.GetObject(linetypeId, OpenMode.ForRead) as LinetypeTableRecord;
                if (ltr.Name == name)
                {
                    result = linetypeId;
                    isAssigned = true;
                    break;
                }
            }

            // Reaching here means even the fallback name is not in the table, and a
            // NullReferenceException is raised rather than returning ObjectId.Null.
            if (!isAssigned)
                throw new NullReferenceException();
        }

        return result;
    }

    /// <summary>
    /// If a linetype with this name already exists, its id is returned and its dashes are left
    /// unchanged. Otherwise a new record is built from dashes, and only that path commits.
    /// </summary>
    public static ObjectId CreateLineType(Database db, string name, params double[] dashes)
    {
        using (Transaction tr = db.TransactionManager.StartTransaction())
        {
            LinetypeTable lt = (LinetypeTable)tr.GetObject(db.LinetypeTableId, OpenMode.ForWrite);
            bool lExists = false;
            ObjectId result = ObjectId.Null;
            foreach (ObjectId ltid in lt)
            {
                LinetypeTableRecord ltr = tr.GetObject(ltid, OpenMode.ForRead) as LinetypeTableRecord;
                if (ltr.Name == name)
                {
                    result = ltr.ObjectId;
                    lExists = true;
                    break;
                }
            }

            if (!lExists)
            {
                LinetypeTableRecord ltr = new LinetypeTableRecord();

                ltr.AsciiDescription = name;
                ltr.Name = name;
                ltr.Comments = name + " , __ __ __ ";
                // PatternLength is the sum of the absolute values, so negative gap entries add to it:
                // dashes 0.5 and -0.25 give 0.75.
                ltr.PatternLength = dashes.Sum(d => Math.Abs(d));
                // NumDashes is set before the loop so that indices 0 to dashes.Length - 1 exist
                // for SetDashLengthAt.
                ltr.NumDashes = dashes.Length;

                for (int i = 0; i < dashes.Length; i++)
                    ltr.SetDashLengthAt(i, dashes[i]);

                lt.Add(ltr);
                tr.AddNewlyCreatedDBObject(ltr, true);

                result = ltr.ObjectId;

                tr.Commit();
            }

            return result;
        }
    }
}
