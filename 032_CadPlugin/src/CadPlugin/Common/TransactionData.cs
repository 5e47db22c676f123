/*
 * Holds a document, its database, an open transaction, the block table, a block table record and
 * the layer table together, all reached through that one transaction. The first constructor opens
 * the tables itself; the second takes the block table and model space from the caller and opens
 * only the layer table. The wrapper conversions in both directions carry the same document and
 * transaction.
 */
using System;
using Bricscad.ApplicationServices;
using Teigha.DatabaseServices;

namespace CadPlugin.Common
{
    [Obsolete("Use TransactionWrapper for new code - this will be replaced eventually.")]
    public class TransactionData
    {
        public Document Doc { get; set; }
        public Database Db { get; set; }
        public Transaction Tr { get; set; }
        public BlockTable Bt { get; set; }
        public LayerTable Lt { get; set; }
        public BlockTableRecord Btr { get; set; }

        public TransactionData(Document doc, Transaction tr)
        {
            Doc = doc;
            Db = doc.Database;
            Tr = tr;

            // All three lookups open for read only, and Btr comes from the fixed ModelSpace key,
            // so entities made with CreateEntity land in model space.
            Bt = tr.GetObjectRead<BlockTable>(Db.BlockTableId, false);
            Btr = tr.GetObjectRead<BlockTableRecord>(Bt[BlockTableRecord.ModelSpace], false);
            Lt = tr.GetObjectRead<LayerTable>(Db.LayerTableId, false);
        }

        public TransactionData(Document doc, Database db, Transaction tr, BlockTable bt, BlockTableRecord modelSpace)
        {
            Doc = doc;
            Db = db;
            Tr = tr;
            Bt = bt;
            Btr = modelSpace;
            Lt = tr.GetObject(Db.LayerTableId, OpenMode.ForRead) as LayerTable;
        }

        public TransactionData(TransactionWrapper wrapper) : this(wrapper.Doc, wrapper.Db, wrapper.Tr, wrapper.Bt, wrapper.MS)
        {
            
        }

        public T CreateEntity<T>() where T : Entity
        {
            T result = Tr.CreateEntity<T>(Btr, null);
            return result;
        }

        public TransactionWrapper GetAsWrapper()
        {
            return new TransactionWrapper(Doc, Tr);
        }
    }
}
