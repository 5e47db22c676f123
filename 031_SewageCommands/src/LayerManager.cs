/*
 * Adds named layers to a drawing's layer table when they are missing. Either the four pipe layer
 * names are added inside a caller's transaction, or any given names are added in a transaction of
 * its own. Both paths share one helper that opens the table for write only while adding a layer,
 * so existing layers keep their properties.
 */
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using MyUtilities;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace SewageCommands
{
    /// <summary>
    /// Provides utility methods and layer names for creating the layers used by pipe drawings.
    /// </summary>
    /// <remarks>The LayerManager class adds the required layers to the layer table of a drawing
    /// if they do not already exist.</remarks>
    internal class LayerManager
    {
        public static string PipeLayerName = "123_KDraw_LinienTyp";
        public static string pipe3dPolyLayerName = "123_KDraw_SohlLinie";
        public static string pipeColoredLayerName = "123_KDraw_LinienTyp_Farbe";
        public static string pipeTextLayerName = "123_KDraw_Texte";



        /// <summary>
        /// The caller owns the transaction and must commit it; the table is expected open for read,
        /// since the helper upgrades and then downgrades it.
        /// </summary>
        public static void InitializeLayers(Transaction tr, LayerTable lt)
        {
            string[] layers = [PipeLayerName, pipe3dPolyLayerName, pipeColoredLayerName, pipeTextLayerName, ];


            foreach (string layerName in layers)
                loadLayer(tr, lt, layerName);
        }
        private static void loadLayer(Transaction tr, LayerTable lt, string name)
        {
            if (!lt.Has(name))
            {
                lt.UpgradeOpen();
                LayerTableRecord layer = new LayerTableRecord();
                layer.Name = name;
                lt.Add(layer);
                // Registers the new record with the transaction, so it is committed or aborted
                // with it.
                tr.AddNewlyCreatedDBObject(layer, true);
                lt.DowngradeOpen();
            }
        }

        /// <summary>
        /// Runs and commits its own transaction; with no names it only commits.
        /// </summary>
        public static void InitializeLayers(Document doc, params string[] names)
        {
            Database db = doc.Database;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                BlockTable bt = tr.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                BlockTableRecord btr = tr.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;
                LayerTable lt = tr.GetObject(db.LayerTableId, OpenMode.ForRead) as LayerTable;

                foreach (string name in names)
                    loadLayer(tr ,lt, name);

                tr.Commit();
            }

        }

    }
}
