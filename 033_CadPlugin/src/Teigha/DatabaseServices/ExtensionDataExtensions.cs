using System;

namespace Teigha.DatabaseServices
{
    /// <summary>
    /// Values kept under a key in the object's extension dictionary, one Xrecord per key. Object ids
    /// are stored as their handle and found again in the given database. A TransactionWrapper
    /// passes for the transaction.
    /// </summary>
    public static class ExtensionDataExtensions
    {
        public static void SaveExtensionDataString(this DBObject obj, Transaction tr, string key, string value)
            => Save(obj, tr, key, new TypedValue((int)DxfCode.Text, value));

        public static void SaveExtensionDataObjectId(this DBObject obj, Transaction tr, ObjectId value, string key)
            => Save(obj, tr, key, new TypedValue((int)DxfCode.Text, value.Handle.ToString()));

        /// <summary>Null when the object has no value under the key.</summary>
        public static string LoadExtensionString(this DBObject obj, Transaction tr, string key)
        {
            if (obj.ExtensionDictionary.IsNull)
                return null;
            var dict = tr.GetObjectRead<DBDictionary>(obj.ExtensionDictionary);
            if (!dict.Contains(key))
                return null;
            var data = tr.GetObjectRead<Xrecord>(dict.GetAt(key))?.Data?.AsArray();
            return data != null && data.Length > 0 ? data[0].Value as string : null;
        }

        /// <summary>Null when there is no value or its object is not in the database.</summary>
        public static ObjectId? LoadFromExtensionDataObjectId(this DBObject obj, Transaction tr, Database db, string key)
        {
            var handle = obj.LoadExtensionString(tr, key);
            if (string.IsNullOrEmpty(handle))
                return null;
            return db.TryGetObjectId(new Handle(Convert.ToInt64(handle, 16)), out var id) ? id : null;
        }

        private static void Save(DBObject obj, Transaction tr, string key, TypedValue value)
        {
            if (!obj.IsWriteEnabled)
                obj.UpgradeOpen();
            obj.CreateExtensionDictionary();
            var dict = tr.GetObjectWrite<DBDictionary>(obj.ExtensionDictionary);
            var record = new Xrecord { Data = new ResultBuffer(value) };
            dict.SetAt(key, record);
            tr.AddNewlyCreatedDBObject(record, true);
        }
    }
}
