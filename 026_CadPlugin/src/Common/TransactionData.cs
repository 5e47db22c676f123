/*
 * Bundles a document, its database, an open transaction and the block table, model space and layer
 * table read through it, so callers can create entities in model space. It can be built from a
 * TransactionWrapper and turned back into one over the same document and transaction.
 */
namespace CadPlugin.Common
{
    using System;
    using Teigha.DatabaseServices;
    using Bricscad.ApplicationServices;

    [Obsolete("Use TransactionWrapper for new code - this will be replaced eventually.")]
    public class TransactionData
    {
        public Document Doc { get; set; }
        public Database Db { get; set; }
        public Transaction Tr { get; set; }
        public BlockTable Bt { get; set; }
        public LayerTable Lt { get; set; }
        public BlockTableRecord Btr { get; set; }

        public TransactionData (Document doc, Transaction tr)
        {
            Doc = doc;
            Db = doc.Database;
            Tr = tr;
            // The three tables are read-only here; this constructor opens all of them itself.
            Bt = tr.GetObjectRead<BlockTable>(Db.BlockTableId, false);
            Btr = tr.GetObjectRead<BlockTableRecord>(Bt[BlockTableRecord.ModelSpace], false);
            Lt = tr.GetObjectRead<LayerTable>(Db.LayerTableId, false);
        }

        /// <summary>
        /// The caller's block table and model space are taken as given; only the layer table is
        /// opened here.
        /// </summary>
        public TransactionData(Document doc, Database db, Transaction tr, BlockTable bt, BlockTableRecord modelSpace)
        {
            Doc = doc;
            Db = db;
            Tr = tr;
            Bt = bt;
            Btr = modelSpace;
            Lt = tr.GetObject(Db.LayerTableId, OpenMode.ForRead) as LayerTable;
        }

        public TransactionData(TransactionWrapper wrapper) : this(wrapper.Doc, wrapper.Db, wrapper.Tr, wrapper.Bt, wrapper.MS) { }

        public T CreateEntity<T>() where T : Entity
        {
            return Tr.CreateEntity<T>(Btr);
        }

        /// <summary>
        /// Shares Doc and Tr, so work through the returned wrapper runs in this same transaction.
        /// </summary>
        public TransactionWrapper GetAsWrapper()
        {
            return new TransactionWrapper(Doc, Tr);
        }
    }
}
