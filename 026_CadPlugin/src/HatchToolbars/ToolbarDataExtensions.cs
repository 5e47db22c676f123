using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;

namespace CadPlugin
{
    /// <summary>
    /// Extension data and named dictionary helpers of the hatch and linetype toolbars: table rows are
    /// keyed by the decimal handle value of their attribute, object ids are kept as ids in the
    /// table records and as hexadecimal handles in extension data.
    /// </summary>
    public static class ToolbarDataExtensions
    {
        /// <summary>The handle of a row key (decimal handle value); null when it is not a number.</summary>
        public static Handle? ConvertToHandle(this string value)
            => long.TryParse(value, out long v) ? new Handle(v) : null;

        public static TypedValue ToTypedValue(this ObjectId id) => new TypedValue((int)DxfCode.SoftPointerId, id);

        /// <summary>The object of a stored id or hexadecimal handle; ObjectId.Null when there is none.</summary>
        public static ObjectId GetObjectId(this TypedValue value, Database db)
        {
            if (value.Value is ObjectId id)
                return id;
            if (value.Value is string s && long.TryParse(s, System.Globalization.NumberStyles.HexNumber, null, out long h)
                && db.TryGetObjectId(new Handle(h), out id))
                return id;
            return ObjectId.Null;
        }

        /// <summary>The values under the given keys (all keys when none are given) of the object's extension dictionary.</summary>
        public static Dictionary<string, TypedValue[]> LoadExtensionData(this DBObject obj, Transaction tr, params string[] keys)
        {
            var result = new Dictionary<string, TypedValue[]>();
            if (obj.ExtensionDictionary.IsNull)
                return result;
            var dict = (DBDictionary)tr.GetObject(obj.ExtensionDictionary, OpenMode.ForRead);
            foreach (var entry in dict)
                if ((keys.Length == 0 || keys.Contains(entry.Key)) && tr.GetObject(entry.Value, OpenMode.ForRead) is Xrecord x)
                    result[entry.Key] = x.Data?.AsArray() ?? new TypedValue[0];
            return result;
        }

        /// <summary>Stores several values under one key of the extension dictionary.</summary>
        public static void SaveExtensionData(this DBObject obj, Transaction tr, string key, params TypedValue[] values)
        {
            if (!obj.IsWriteEnabled)
                obj.UpgradeOpen();
            obj.CreateExtensionDictionary();
            var dict = (DBDictionary)tr.GetObject(obj.ExtensionDictionary, OpenMode.ForWrite);
            var record = new Xrecord { Data = new ResultBuffer(values) };
            dict.SetAt(key, record);
            tr.AddNewlyCreatedDBObject(record, true);
        }

        public static void RemoveFromExtensionData(this DBObject obj, Transaction tr, params string[] keys)
        {
            if (obj.ExtensionDictionary.IsNull)
                return;
            var dict = (DBDictionary)tr.GetObject(obj.ExtensionDictionary, OpenMode.ForRead);
            foreach (var key in keys.Distinct().Where(dict.Contains).ToList())
            {
                if (!dict.IsWriteEnabled)
                    dict.UpgradeOpen();
                dict.Remove(key);
            }
        }

        public static Xrecord CreateXRecord(this Transaction tr, DBDictionary parent, string key)
        {
            if (!parent.IsWriteEnabled)
                parent.UpgradeOpen();
            var record = new Xrecord();
            parent.SetAt(key, record);
            tr.AddNewlyCreatedDBObject(record, true);
            return record;
        }

        public static DBDictionary CreateDBDictionary(this Transaction tr, DBDictionary parent, string key)
        {
            if (!parent.IsWriteEnabled)
                parent.UpgradeOpen();
            var dict = new DBDictionary();
            parent.SetAt(key, dict);
            tr.AddNewlyCreatedDBObject(dict, true);
            return dict;
        }
    }
}
