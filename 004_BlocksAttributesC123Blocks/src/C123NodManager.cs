/*
 * Finds or creates, inside a transaction, a dictionary for each block under the drawing's named
 * object dictionary, and lists the block keys as numeric handles. GetBlockEntry creates the
 * container on first use and caches it in data.NOD_123Blocks. The other two methods read that
 * field and do nothing when it is null.
 */
using System.Diagnostics;


using Teigha.DatabaseServices;

namespace BlocksAttributes.C123Blocks
{
  /// <summary>
  /// Layout: NOD → WELBEBEX_NOD_Blocks → one dictionary per block name → element Xrecords.
  /// </summary>
  public static class C123NodManager
  {
    public static DBDictionary GetBlockEntry(TransactionData data, string blockName)
    {
      // NOD is upgraded only around adding the container and is downgraded afterwards.
      if (data.NOD_123Blocks == null)
      {
        data.NOD.UpgradeOpen();
        data.NOD_123Blocks = new DBDictionary();
        data.NOD.SetAt(C123Block.WELBEBEX_NOD_Blocks, data.NOD_123Blocks);
        data.Transaction.AddNewlyCreatedDBObject(data.NOD_123Blocks, true);
        data.NOD.DowngradeOpen();
      }

      DBDictionary blockDictionary;
      // A new block dictionary is returned as a freshly added object, and an existing one is
      // opened ForWrite, so the caller receives a writable dictionary either way.
      if (!data.NOD_123Blocks.Contains(blockName))
      {
        blockDictionary = new DBDictionary();
        data.NOD_123Blocks.UpgradeOpen();
        data.NOD_123Blocks.SetAt(blockName, blockDictionary);
        data.Transaction.AddNewlyCreatedDBObject(blockDictionary, true);
      }
      else
      {
        ObjectId blockId = data.NOD_123Blocks.GetAt(blockName);
        blockDictionary = data.Transaction.GetObject(blockId, OpenMode.ForWrite) as DBDictionary;
      }
      return blockDictionary!;
    }

    public static void DeleteBlockEntry(TransactionData data, string blockName)
    {
      // This is a no-op when the container was never created.
      if (null == data.NOD_123Blocks)
        return;

      data.NOD_123Blocks.Remove(blockName);
    }

    public static IEnumerable<long> GetAllBlockReferencesHandles(TransactionData data)
    {
      List<long> handles = [];

      if (data.NOD_123Blocks != null)
        foreach (DBDictionaryEntry item in data.NOD_123Blocks)
        {
          long value;
          try
          {
            // Keys are expected to be handle values in decimal text, so "1234" becomes 1234. Keys
            // that fail with FormatException are logged and skipped, while an OverflowException
            // from a number outside the long range is not caught here.
            value = long.Parse(item.Key);
          }
          catch (FormatException)
          {
            Debug.WriteLine($"Name(handle value - long) of the block <{item.Key}> is not valid!");
            continue;
          }
          handles.Add(value);
        }

      return handles;
    }
  }
}
