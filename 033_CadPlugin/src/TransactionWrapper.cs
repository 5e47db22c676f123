/*
 * Holds one transaction on a document with the block table, model space, layer and linetype tables
 * and named objects dictionary, all opened for read on construction. Its helpers and the implicit
 * conversion to Transaction forward to the Transaction extensions. Commit, Abort and Dispose share
 * the ended flag, and only CreateEntity uses the priority map and the observers.
 */
using System;
using System.Collections.Generic;
using Bricscad.ApplicationServices;
using SharedUtilities.CAD;
using Teigha.DatabaseServices;

/// <summary>
/// One open transaction on a document, with the tables most callers need opened for read.
/// Disposing it commits when CommitOnDispose is set and nothing ended it before; otherwise the
/// transaction is aborted.
/// </summary>
public class TransactionWrapper : IDisposable
{
    /// <summary>
    /// Told of each entity made through CreateEntity. Because this is a list, an observer added
    /// twice is told twice, and each RemoveObserver call drops one entry.
    /// </summary>
    private readonly List<ITransactionWrapperObserver> observers = new List<ITransactionWrapperObserver>();
    /// <summary>
    /// Holds the priority of each entity created with a nonzero priority. Entries are never
    /// removed; erased ones are only skipped when reordering.
    /// </summary>
    private readonly Dictionary<ObjectId, int> priorities = new Dictionary<ObjectId, int>();
    private bool ended;

    public TransactionWrapper(Document doc, Transaction tr)
    {
        Doc = doc;
        Db = doc.Database;
        Tr = tr;
        // These objects are opened for read only. Code that appends to model space, such as
        // CreateEntity and AppendNewToModelSpace, upgrades it to write first.
        BlockTable = tr.GetObjectRead<BlockTable>(Db.BlockTableId);
        ModelSpace = tr.GetObjectRead<BlockTableRecord>(BlockTable[BlockTableRecord.ModelSpace]);
        LayerTable = tr.GetObjectRead<LayerTable>(Db.LayerTableId);
        LinetypeTable = tr.GetObjectRead<LinetypeTable>(Db.LinetypeTableId);
        NOD = tr.GetObjectRead<DBDictionary>(Db.NamedObjectsDictionaryId);
    }

    public Document Doc { get; }
    public Database Db { get; }
    public Database Database => Db;
    public Transaction Tr { get; }
    public BlockTable BlockTable { get; }
    public BlockTable Bt => BlockTable;
    public BlockTableRecord ModelSpace { get; }
    public BlockTableRecord MS => ModelSpace;
    public LayerTable LayerTable { get; }
    public LinetypeTable LinetypeTable { get; }
    public DBDictionary NOD { get; }
    public bool CommitOnDispose { get; set; }
    /// <summary>Objects on locked layers are opened for write too.</summary>
    public bool ForceOpenOnLockedLayers { get; set; }

    public static implicit operator Transaction(TransactionWrapper tw) => tw.Tr;

    public void Commit()
    {
        ended = true;
        Tr.Commit();
    }

    public void Abort()
    {
        ended = true;
        Tr.Abort();
    }

    public void Dispose()
    {
        // Dispose still disposes the transaction after an explicit Commit or Abort; the ended flag
        // only keeps it from committing a second time.
        if (!ended && CommitOnDispose)
            Commit();
        ended = true;
        Tr.Dispose();
    }

    public T GetObjectRead<T>(ObjectId id, bool openErased = false) where T : DBObject => Tr.GetObjectRead<T>(id, openErased);
    public T GetObjectWrite<T>(ObjectId id, bool discardChanges = false) where T : DBObject => Tr.GetObjectWrite<T>(id, discardChanges);
    /// <summary>
    /// Only this overload passes ForceOpenOnLockedLayers; the typed helpers above go through the
    /// extensions, which do not pass it.
    /// </summary>
    public DBObject GetObject(ObjectId id, OpenMode mode, bool openErased = false) => Tr.GetObject(id, mode, openErased, ForceOpenOnLockedLayers);
    public void AddNewlyCreatedDBObject(DBObject obj, bool add) => Tr.AddNewlyCreatedDBObject(obj, add);

    /// <summary>
    /// Creates the entity in model space on the given layer (the current one when null). A higher
    /// priority draws it above entities of lower priority created through this wrapper.
    /// </summary>
    public T CreateEntity<T>(string layerName = null, int priority = 0) where T : Entity
    {
        var entity = Tr.CreateEntity<T>(ModelSpace, layerName);
        if (priority != 0)
        {
            // Example: earlier entities have priorities 5 and 1 and the new one has 3. Only the 5
            // entity is moved to the top, so it draws above the new entity, which is appended last
            // and would otherwise draw over both. Entities of priority 0 are never recorded or
            // moved.
            var above = new List<ObjectId>();
            foreach (var p in priorities)
                if (p.Value > priority && !p.Key.IsErased)
                    above.Add(p.Key);
            priorities[entity.ObjectId] = priority;
            if (above.Count > 0)
            {
                var order = GetObjectWrite<DrawOrderTable>(ModelSpace.DrawOrderTableId);
                order.MoveToTop(new ObjectIdCollection(above.ToArray()));
            }
        }
        // Iterates over a copy so an observer may add or remove observers while being notified.
        foreach (var o in observers.ToArray())
            o.EntityCreated(this, entity);
        return entity;
    }

    /// <summary>
    /// Unlike CreateEntity, this sets no database defaults, records no priority and tells no
    /// observers.
    /// </summary>
    public ObjectId AppendNewToModelSpace(Entity entity)
    {
        if (!ModelSpace.IsWriteEnabled)
            ModelSpace.UpgradeOpen();
        var id = ModelSpace.AppendEntity(entity);
        Tr.AddNewlyCreatedDBObject(entity, true);
        return id;
    }

    /// <summary>Counts model space entities by type.</summary>
    public MyUtilities.Helpers.ObjectsCounter CountEntities()
    {
        var counter = new MyUtilities.Helpers.ObjectsCounter();
        foreach (ObjectId id in ModelSpace)
            counter.Increase(Tr.GetObject(id, OpenMode.ForRead));
        return counter;
    }

    public void AddObserver(ITransactionWrapperObserver observer)
    {
        observers.Add(observer);
        observer.Attached(this);
    }

    public void RemoveObserver(ITransactionWrapperObserver observer)
    {
        if (observers.Remove(observer))
            observer.Detached(this);
    }
}
