using Teigha.Colors;
using Teigha.DatabaseServices;

namespace BlocksAttributes.C123Blocks
{
    /// <summary>
    /// The open transaction of a drawing with what the 123 block helpers use: the named objects
    /// dictionary (read; callers upgrade it), the WELBEBEX_BLOCKS dictionary (write, null while it
    /// does not exist), model space (write), its draw order and the block table.
    /// </summary>
    public class TransactionData
    {
        public TransactionData(Database database, Transaction transaction)
        {
            Database = database;
            Transaction = transaction;
            NOD = (DBDictionary)transaction.GetObject(database.NamedObjectsDictionaryId, OpenMode.ForRead);
            if (NOD.Contains(C123Block.WELBEBEX_NOD_Blocks))
                NOD_123Blocks = (DBDictionary)transaction.GetObject(NOD.GetAt(C123Block.WELBEBEX_NOD_Blocks), OpenMode.ForWrite);
            BlockTable = (BlockTable)transaction.GetObject(database.BlockTableId, OpenMode.ForRead);
            ModelSpace = (BlockTableRecord)transaction.GetObject(BlockTable[BlockTableRecord.ModelSpace], OpenMode.ForWrite);
        }

        public Database Database { get; }
        public Transaction Transaction { get; }
        public DBDictionary NOD { get; }
        public DBDictionary NOD_123Blocks { get; set; }
        public BlockTable BlockTable { get; }
        public BlockTableRecord ModelSpace { get; }
        public DrawOrderTable DrawOrderTable => (DrawOrderTable)Transaction.GetObject(ModelSpace.DrawOrderTableId, OpenMode.ForWrite);

        public ObjectId GetLayerObjectId(string name) => GetLayerObjectId(name, null);

        /// <summary>The layer of that name; it is created (with the colour, when given) if missing.</summary>
        public ObjectId GetLayerObjectId(string name, Color color)
        {
            var layers = (LayerTable)Transaction.GetObject(Database.LayerTableId, OpenMode.ForRead);
            if (layers.Has(name))
                return layers[name];
            layers.UpgradeOpen();
            var layer = new LayerTableRecord { Name = name };
            if (color != null)
                layer.Color = color;
            var id = layers.Add(layer);
            Transaction.AddNewlyCreatedDBObject(layer, true);
            return id;
        }
    }
}
