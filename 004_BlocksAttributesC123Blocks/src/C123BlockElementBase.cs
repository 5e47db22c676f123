/*
 * Manages one drawing entity tied to a block reference through a named Xrecord in the block's
 * dictionary, which stores the entity's handle. Construction reads that Xrecord and checks that
 * the handle still opens an object; if opening throws, the stale entry is removed and the element
 * is marked absent. Create builds the entity through the subclass factory, appends it to model
 * space, records its handle in the dictionary, and writes a backlink to the block reference into
 * the entity's extension dictionary. Delete erases the entity and drops the entry. Entity opens
 * lazily by handle and caches the result.
 */
using System.Diagnostics;

using BlocksAttributes.C123Blocks;


using Teigha.DatabaseServices;

namespace BlocksAttributes.C123Blocks
{
  public abstract class C123BlockElementBase<T> where T : Entity, new()
  {
    /// <summary>
    /// Cached entity, cleared on delete or when the stored entry turns out to be stale, so the
    /// Entity getter reopens it by Handle.
    /// </summary>
    T _entity;
    protected abstract T createEntity();
    protected abstract string NOD123BlockElementName { get; }
    protected abstract string Description { get; }
    public abstract void Refresh();
    protected C123Block block { get; set; }
    protected BlockReference BlockReference => block.BlockReference;
    protected DBDictionary currentBlock { get; set; }
    public T? Entity
    {
      get
      {
        if (!DoesExist) return null;
        if (_entity is null)
          _entity = block.TransactionData.Transaction.GetObject(block.TransactionData.Database.GetObjectId(Handle), OpenMode.ForRead) as T;
        return _entity;
      }
    }
    public long Handle { get; protected set; }
    public bool DoesExist { get; protected set; }
    public C123BlockElementBase(C123Block block, DBDictionary currentBlock)
    {
      this.block = block;
      this.currentBlock = currentBlock;
      this.Handle = -1;
      this.DoesExist = false;
      initialize();
    }

    void initialize()
    {
      // An element counts as present only if the key exists and its ObjectId is not null.
      DoesExist = currentBlock.Contains(NOD123BlockElementName) && currentBlock.GetAt(NOD123BlockElementName) != ObjectId.Null;

      if (DoesExist)
      {
        ObjectId boxEntryId = currentBlock.GetAt(NOD123BlockElementName);
        DBObject readObject = block.TransactionData.Transaction.GetObject(boxEntryId, OpenMode.ForRead);
        Xrecord boxXrec = readObject as Xrecord;
        // The handle is the first value of the Xrecord's data, so this code expects both the
        // Xrecord and its data to be present.
        Handle = boxXrec!.Data!.GetHandle(0).Value;
        try
        {
          // Opening the stored handle is the liveness check. If it throws, the referenced entity
          // no longer exists, so the entry is removed and the exception is not propagated.
          ObjectId openElementId = block.TransactionData.Database.GetObjectId(Handle);
          block.TransactionData.Transaction.GetObject(openElementId, OpenMode.ForRead);
        }
        catch
        {
          Debug.WriteLine($"Expected exception. {Description} has been deleted.");
          removeElementData();
          DoesExist = false;
          _entity = null;
        }
      }
    }

    void removeElementData()
    {
      // The dictionary is upgraded only for the removal and then downgraded again.
      currentBlock.UpgradeOpen();
      currentBlock.Remove(NOD123BlockElementName);
      currentBlock.DowngradeOpen();
    }

    public void Delete()
    {
      if (DoesExist)
      {
        // The Entity getter opens the entity ForRead, so it must be upgraded before Erase.
        Entity.UpgradeOpen();
        Entity.Erase(true);
        _entity = null;
        removeElementData();
        DoesExist = false;
      }
    }

    public virtual void Create()
    {
      _entity = null;

      // The entity must be appended and registered with the transaction before its Handle is
      // written into the Xrecord below.
      _entity = createEntity();
      block.TransactionData.ModelSpace.AppendEntity(_entity);
      block.TransactionData.Transaction.AddNewlyCreatedDBObject(_entity, true);

      Xrecord xrec = new()
      {
        Data = new ResultBuffer(
          new TypedValue((int)DxfCode.Handle, _entity.Handle)
        )
      };

      currentBlock.UpgradeOpen();
      currentBlock.SetAt(NOD123BlockElementName, xrec);
      currentBlock.DowngradeOpen();
      block.TransactionData.Transaction.AddNewlyCreatedDBObject(xrec, true);

      // A new extension dictionary is created only if the entity has none.
      if (_entity.ExtensionDictionary == ObjectId.Null)
      {
        _entity.CreateExtensionDictionary();
      }
      ObjectId extDictId = _entity.ExtensionDictionary;
      DBDictionary extDict = block.TransactionData.Transaction.GetObject(extDictId, OpenMode.ForWrite) as DBDictionary;

      // The backlink stores the block reference's handle under C123ExtensionBlock, pointing from
      // the entity back to its owner.
      Xrecord backlink = new()
      {
        Data = new ResultBuffer(
          new TypedValue((int)DxfCode.Handle, BlockReference.Handle)
        )
      };
      
      extDict.SetAt(C123Block.C123ExtensionBlock, backlink);
      block.TransactionData.Transaction.AddNewlyCreatedDBObject(backlink, true);

      // If any step above throws, DoesExist stays false.
      DoesExist = true;
      Handle = _entity.Handle.Value;
    }
  }
}
