/*
 * Reads and changes the layer table of a drawing: setting and reading the current layer, listing
 * layers, creating, deleting and relinetyping layers, and saving or restoring each layer's off and
 * frozen flags. Every public method opens its own transaction, either a raw database transaction
 * or the wrapper returned by doc.StartTransaction, so calls are independent and no state is shared
 * between them. The visibility setters all go through setLayerVisibility, which gives layer "0"
 * its own rule. GetAllLayersData produces the LayerVisibilityData list that SetLayersData can
 * later apply back.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

using Bricscad.ApplicationServices;
using Bricscad.DatabaseServices;

using Teigha.DatabaseServices;

using Exception = System.Exception;

namespace CadPlugin.Common ;


public static class CADLayerHelper
{
    private static bool isDefaultLayer(string layerName) => layerName == "0";

    /// <summary>
    /// A null argument leaves its flag untouched. Layer "0" never has IsOff written, and turning it
    /// off freezes it instead. With isOff true, IsFrozen becomes true whatever isFrozen is. With
    /// isOff null and isFrozen false, it becomes false. With isOff false and isFrozen null, the
    /// current frozen state is kept, so isOff false alone does not thaw it.
    /// </summary>
    private static void setLayerVisibility(LayerTableRecord lt, bool? isOff = null, bool? isFrozen = null)
    {
        if (lt.Name == "0")
        {
            lt.IsFrozen = isOff == true || (isFrozen ?? lt.IsFrozen);
        }
        else
        {
            if (isOff != null)
                lt.IsOff = isOff.Value;
            if (isFrozen != null)
                lt.IsFrozen = isFrozen.Value;
        }
    }

    /// <summary>
    /// A null name selects layer "0" and returns true. A name not in the table leaves the current
    /// layer unchanged and returns false, though the transaction is still committed.
    /// </summary>
    public static bool SetCurrentLayer(this Document doc, string? layerName = null)
    {
        bool hasLayer = false;
        using (TransactionWrapper tr = doc.StartTransaction())
        {
            if (layerName is null)
            {
                doc.Database.Clayer = doc.Database.LayerZero;
                hasLayer = true;
            }
            else
            {
                if (tr.LayerTable.Has(layerName))
                {
                    doc.Database.Clayer = tr.LayerTable[layerName];
                    hasLayer = true;
                }
            }

            tr.Commit();
        }

        return hasLayer;
    }

    /// <summary>
    /// Resolves the Clayer id to its record so that the name, not the id, is returned.
    /// </summary>
    public static string GetCurrentLayer(Document doc)
    {
        string result = null;
        using (TransactionWrapper tr = doc.StartTransaction())
        {
            LayerTableRecord ltr = tr.GetObjectRead<LayerTableRecord>(doc.Database.Clayer);
            result = ltr.Name;
            tr.Commit();
        }

        return result;
    }

    /// <summary>
    /// Names come back in layer table iteration order. The transaction is only read from and is
    /// disposed without a commit.
    /// </summary>
    public static List<string> GetLayers(this Document doc)
    {
        List<string> layers = new();
        Document doc1 = doc;
        Database db = doc1.Database;
        using (Transaction tr = db.TransactionManager.StartTransaction())
        {
            LayerTable lt = tr.GetObject(db.LayerTableId, OpenMode.ForRead) as LayerTable;
            foreach (ObjectId layerId in lt)
            {
                LayerTableRecord ltr = tr.GetObject(layerId, OpenMode.ForRead) as LayerTableRecord;
                layers.Add(ltr.Name);
            }
        }

        return layers;
    }

    public static bool DoesLayerExist(Database db, string layer)
    {
        using Transaction tr = db.TransactionManager.StartTransaction();
        LayerTable lt = (LayerTable)tr.GetObject(db.LayerTableId, OpenMode.ForWrite);
        return lt.Has(layer);
    }

    /// <summary>
    /// Returns the id of the named layer, creating the layer first when it is absent. The active
    /// document is locked around the write, and the new record's id is read before that record is
    /// disposed.
    /// </summary>
    public static ObjectId AddLayerIfDoesntExist(this Database db, string layer)
    {
        ObjectId result = ObjectId.Null;
        using (Application.DocumentManager.MdiActiveDocument.LockDocument())
        {
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                LayerTable lt = (LayerTable)tr.GetObject(db.LayerTableId, OpenMode.ForWrite);
                if (!lt.Has(layer))
                {
                    LayerTableRecord ltr = new LayerTableRecord();
                    ltr.Name = layer;
                    lt.Add(ltr);
                    tr.AddNewlyCreatedDBObject(ltr, true);
                    result = ltr.ObjectId;
                    ltr.Dispose();
                }
                else
                {
                    // When Has reports the name, the records are scanned for an exact Name match.
                    // If none matches, a NullReferenceException is thrown and nothing is
                    // committed.
                    bool found = false;
                    foreach (ObjectId lay in lt)
                    {
                        LayerTableRecord ltr = tr.GetObject(lay, OpenMode.ForRead) as LayerTableRecord;
                        if (ltr.Name == layer)
                        {
                            result = lay;
                            found = true;
                            break;
                        }
                    }

                    if (!found)
                        throw new NullReferenceException();
                }

                tr.Commit();
            }
        }

        return result;
    }

    /// <summary>
    /// Only a record whose Name matches exactly is changed. Commit runs inside that branch, so when
    /// the layer is missing or no record matches, the transaction is disposed uncommitted and the
    /// drawing stays as it was.
    /// </summary>
    public static void SetLayerLineType(Database db, string layer, ObjectId linetypeId)
    {
        using (Transaction tr = db.TransactionManager.StartTransaction())
        {
            LayerTable lt = (LayerTable)tr.GetObject(db.LayerTableId, OpenMode.ForWrite);
            if (lt.Has(layer))
            {
                foreach (ObjectId layId in lt)
                {
                    LayerTableRecord ltr = tr.GetObject(layId, OpenMode.ForWrite) as LayerTableRecord;
                    if (ltr.Name == layer)
                    {
                        ltr.LinetypeObjectId = linetypeId;
                        tr.Commit();
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Names not in the table are skipped without error. Only the frozen flag is passed, so IsOff
    /// is untouched, and layer "0" follows the rule in setLayerVisibility.
    /// </summary>
    public static void SetLayersFrozenState(Document doc, bool isFrozen, params string[] layers)
    {
        using (TransactionWrapper tr = doc.StartTransaction())
        {
            LayerTable lt = tr.LayerTable;
            foreach (string layer in layers)
                if (lt.Has(layer))
                {
                    LayerTableRecord ltr = tr.GetObjectWrite<LayerTableRecord>(lt[(layer)]);
                    setLayerVisibility(ltr, isFrozen: isFrozen);
                }

            tr.Commit();
        }
    }

    /// <summary>
    /// With the default frozenState of true this lists frozen layers; passing false lists thawed
    /// ones.
    /// </summary>
    public static IEnumerable<string> GetLayersWithFrozenState(Document doc, bool frozenState = true)
    {
        List<string> result = new();
        using (TransactionWrapper tr = doc.StartTransaction())
        {
            LayerTable lt = tr.LayerTable;
            foreach (ObjectId layer in lt)
            {
                LayerTableRecord ltr = tr.GetObjectRead<LayerTableRecord>(layer);
                if (ltr.IsFrozen == frozenState)
                    result.Add(ltr.Name);
            }

            tr.Commit();
        }

        return result;
    }

    /// <summary>
    /// Only isOff is passed, so the frozen state of other layers is kept. For layer "0", isOff true
    /// freezes it and isOff false leaves it as it is.
    /// </summary>
    public static void SetLayersOffState(Document doc, bool isOff, params string[] layers)
    {
        using (TransactionWrapper tr = doc.StartTransaction())
        {
            LayerTable lt = tr.LayerTable;
            foreach (string layer in layers)
                if (lt.Has(layer))
                {
                    LayerTableRecord ltr = tr.GetObjectWrite<LayerTableRecord>(lt[layer]);
                    setLayerVisibility(ltr, isOff);
                }

            tr.Commit();
        }
    }

    public static IEnumerable<string> GetLayersWithOffState(Document doc, bool offState = true)
    {
        List<string> result = new();
        using (TransactionWrapper tr = doc.StartTransaction())
        {
            LayerTable lt = tr.LayerTable;
            foreach (ObjectId layer in lt)
            {
                LayerTableRecord ltr = tr.GetObjectRead<LayerTableRecord>(layer);
                if (ltr.IsOff == offState)
                    result.Add(ltr.Name);
            }

            tr.Commit();
        }

        return result;
    }

    /// <summary>
    /// Applies every entry in a single transaction and commits once at the end. Entries naming
    /// layers that are not in the table are skipped.
    /// </summary>
    public static void SetLayersData(this Document doc, IEnumerable<LayerVisibilityData> data)
    {
        using (TransactionWrapper tr = doc.StartTransaction())
        {
            LayerTable lt = tr.LayerTable;
            foreach (LayerVisibilityData d in data)
            {
                if (lt.Has(d.Name))
                {
                    LayerTableRecord ltr = tr.GetObjectWrite<LayerTableRecord>(lt[d.Name]);
                    setLayerVisibility(ltr, d.IsOff, d.IsFrozen);
                }
            }

            tr.Commit();
        }
    }

    /// <summary>
    /// Captures each layer's name, off state and frozen state. Passing the result to SetLayersData
    /// restores those states for layers that still exist, except that a layer "0" captured as off
    /// comes back frozen.
    /// </summary>
    public static IEnumerable<LayerVisibilityData> GetAllLayersData(Document doc)
    {
        List<LayerVisibilityData> result = new();
        using (TransactionWrapper tr = doc.StartTransaction())
        {
            LayerTable lt = tr.LayerTable;
            foreach (ObjectId layer in lt)
            {
                LayerTableRecord ltr = tr.GetObjectRead<LayerTableRecord>(layer);
                LayerVisibilityData data = new(ltr.Name, ltr.IsOff, ltr.IsFrozen);
                result.Add(data);
            }

            tr.Commit();
        }

        return result;
    }

    /// <summary>
    /// Layer "0", the current layer and layers still in use are always skipped and missing names
    /// are ignored; all erasures are committed together at the end.
    /// </summary>
    public static void DeleteLayers(this Database db, params string[] layers)
    {
        using (Transaction tr = db.TransactionManager.StartTransaction())
        {
            LayerTable lt = (LayerTable)tr.GetObject(db.LayerTableId, OpenMode.ForWrite);
            foreach (string layer in layers)
            {
                if (isDefaultLayer(layer))
                {
                    continue;
                }

                if (lt.Has(layer))
                {
                    ObjectId lid = lt[layer];
                    if (lid == db.Clayer)
                        continue;
                    ObjectIdCollection ids = new ObjectIdCollection();
                    ids.Add(lid);
                    // Purge removes any id that is still referenced from ids, so an empty
                    // collection afterwards means the layer is in use and must not be erased.
                    db.Purge(ids);
                    if (ids.Count == 0)
                        continue;
                    LayerTableRecord ltr = tr.GetObject(lid, OpenMode.ForWrite) as LayerTableRecord;
                    ltr.Erase();
                }
            }

            tr.Commit();
        }
    }
}
