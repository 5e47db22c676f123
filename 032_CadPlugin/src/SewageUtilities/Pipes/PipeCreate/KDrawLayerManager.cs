/*
 * Ensures that named layers exist in a drawing's layer table, adding any missing ones with default
 * properties. One overload works inside the caller's transaction for the four fixed KDraw layer
 * names. The other opens its own transaction on a document, adds the given names and commits.
 * Existing layers are left as they are, so repeated calls create no duplicates.
 */
using Bricscad.ApplicationServices;
using Teigha.DatabaseServices;

namespace SewageUtilities.Pipes.PipeCreate;

public class KDrawLayerManager
{
    public static string PipeLayerName = "123_KDraw_LinienTyp";
    public static string pipe3dPolyLayerName = "123_KDraw_SohlLinie";
    public static string pipeColoredLayerName = "123_KDraw_LinienTyp_Farbe";
    public static string pipeTextLayerName = "123_KDraw_Texte";

    public static void InitializeLayers(Transaction tr, LayerTable lt)
    {
        string[] layerNames = new[] { PipeLayerName, pipe3dPolyLayerName, pipeColoredLayerName, pipeTextLayerName };

        foreach (string name in layerNames)
        {
            loadLayer(tr, lt, name);
        }
    }

    private static void loadLayer(Transaction tr, LayerTable lt, string name)
    {
        if (!lt.Has(name))
        {
            // The table is held for read and is upgraded to write only when a layer has to be
            // added, then downgraded again.
            lt.UpgradeOpen();
            var ltr = new LayerTableRecord { Name = name };
            lt.Add(ltr);
            // Registering the new record with the transaction makes it commit or abort together
            // with that transaction.
            tr.AddNewlyCreatedDBObject(ltr, true);
            lt.DowngradeOpen();
        }
    }

    public static void InitializeLayers(Document doc, params string[] names)
    {
        var db = doc.Database;
        using (var tr = db.TransactionManager.StartTransaction())
        {
            var bt = tr.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
            var ms = tr.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;
            var lt = tr.GetObject(db.LayerTableId, OpenMode.ForRead) as LayerTable;
            foreach (string name in names)
                loadLayer(tr, lt, name);

            tr.Commit();
        }
    }
}
