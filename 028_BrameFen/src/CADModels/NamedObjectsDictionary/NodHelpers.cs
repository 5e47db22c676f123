/*
 * Extension methods over Teigha dictionaries, Xrecords and typed values, placed in the
 * Teigha.DatabaseServices namespace so they are in scope wherever that namespace is imported.
 * Writing goes through OpenOrCreateXrecord and then SetData, which replaces an Xrecord's whole
 * data. Reading wraps the Xrecord in an XrecordReader, which copies its values once and converts
 * them by position. ResultBufferBuilder collects values with fixed DXF codes for the
 * SetXrecordData overloads, and object ids stored as ids or as handles are resolved against the
 * Xrecord's database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.Geometry;

namespace Teigha.DatabaseServices
{
    /// <summary>
    /// Paths of subdictionaries and keyed Xrecords under a dictionary, as the KSopt storage uses them.
    /// </summary>
    public static class NodDictionaryExtensions
    {
        /// <summary>Null when there is no Xrecord under the key.</summary>
        public static Xrecord OpenXrecord(this DBDictionary dic, Transaction tr, string key) =>
            dic.Contains(key) ? tr.GetObject(dic.GetAt(key), OpenMode.ForRead) as Xrecord : null;

        /// <summary>
        /// An existing Xrecord comes back opened for read. Only a missing one makes the dictionary
        /// upgrade to write; the new record is added to the dictionary before it is registered with
        /// the transaction as a new object.
        /// </summary>
        public static Xrecord OpenOrCreateXrecord(this DBDictionary dic, Transaction tr, string key)
        {
            var x = dic.OpenXrecord(tr, key);
            if (x != null) return x;
            dic.UpgradeOpen();
            x = new Xrecord();
            dic.SetAt(key, x);
            tr.AddNewlyCreatedDBObject(x, true);
            return x;
        }

        public static XrecordReader OpenXrecordReader(this DBDictionary dic, Transaction tr, string key)
        {
            var x = dic.OpenXrecord(tr, key);
            return x == null ? null : new XrecordReader(x);
        }

        /// <summary>
        /// Every overload replaces the record's data as a whole rather than appending to it.
        /// </summary>
        public static Xrecord SetXrecordData(this DBDictionary dic, Transaction tr, string key, params TypedValue[] data) =>
            dic.OpenOrCreateXrecord(tr, key).SetData(data);
        public static Xrecord SetXrecordData(this DBDictionary dic, Transaction tr, string key, ResultBuffer data) =>
            dic.OpenOrCreateXrecord(tr, key).SetData(data.AsArray());
        public static Xrecord SetXrecordData(this DBDictionary dic, Transaction tr, string key, ResultBufferBuilder data) =>
            dic.OpenOrCreateXrecord(tr, key).SetData(data);

        /// <summary>One value, or each id of an id array.</summary>
        public static Xrecord SetXrecordValue<T>(this DBDictionary dic, Transaction tr, string key, T value) =>
            dic.SetXrecordData(tr, key, value is ObjectId[] ids ? ids.Select(id => id.ToTypedValue()).ToArray() : new[] { CADTypedValueHelpers.Create(value) });

        public static T GetXrecordValue<T>(this DBDictionary dic, Transaction tr, string key, int index = 0)
        {
            // A missing key throws KeyNotFoundException carrying the key, and an index past the
            // stored values throws from the array access.
            var reader = dic.OpenXrecordReader(tr, key) ?? throw new KeyNotFoundException(key);
            return reader.Get<T>(index);
        }

        public static bool TryGetXrecordValue<T>(this DBDictionary dic, Transaction tr, string key, out T value)
        {
            value = default;
            var reader = dic.OpenXrecordReader(tr, key);
            // An Xrecord with no data counts as missing, and only the first value is read.
            if (reader == null || reader.DataCount == 0) return false;
            value = reader.Get<T>(0);
            return true;
        }

        /// <summary>Erases every entry whose key is not kept.</summary>
        public static void RemoveUnusedEntries(this DBDictionary dic, Transaction tr, IEnumerable<string> keep)
        {
            // Keys are compared ignoring case, so keeping "Pipe" also keeps "PIPE". ToList takes a
            // snapshot, so erasing entries does not disturb the enumeration.
            var keys = new HashSet<string>(keep, StringComparer.OrdinalIgnoreCase);
            foreach (var e in dic.Cast<DBDictionaryEntry>().Where(e => !keys.Contains(e.Key)).ToList())
                tr.GetObject(e.Value, OpenMode.ForWrite).Erase();
        }

        public static XrecordReader GetReader(this Xrecord x) => new XrecordReader(x);

        public static Xrecord SetData(this Xrecord x, ResultBuffer data) => x.SetData(data.AsArray());
        public static Xrecord SetData(this Xrecord x, ResultBufferBuilder data) => x.SetData(data.GetResultBuffer().AsArray());
        public static Xrecord SetData(this Xrecord x, params TypedValue[] data)
        {
            // OpenXrecord hands out records opened for read, so the upgrade must come before Data
            // is written.
            x.UpgradeOpen();
            x.Data = new ResultBuffer(data);
            return x;
        }

        /// <summary>Object ids are kept as ids or as handles of the database.</summary>
        public static ObjectId GetObjectId(this TypedValue tv, Database db) =>
            tv.Value is ObjectId id ? id : tv.Value is Handle h && h.Value != 0 ? db.GetObjectId(false, h, 0) : ObjectId.Null;
        public static int GetInt(this TypedValue tv) => Convert.ToInt32(tv.Value);

        public static TypedValue ToTypedValue(this ObjectId id) => new TypedValue((int)DxfCode.SoftPointerId, id);

        /// <summary>One value kept in the entity's extension dictionary under the key.</summary>
        public static void SaveExtensionData(this Entity e, Transaction tr, string key, TypedValue value)
        {
            // Creating the extension dictionary needs the entity open for write; an existing
            // dictionary is used as it is.
            if (e.ExtensionDictionary.IsNull)
            {
                e.UpgradeOpen();
                e.CreateExtensionDictionary();
            }
            // The dictionary is opened for read only; OpenOrCreateXrecord upgrades it when a new
            // key has to be added.
            var dic = (DBDictionary)tr.GetObject(e.ExtensionDictionary, OpenMode.ForRead);
            dic.SetXrecordData(tr, key, value);
        }

        public static TypedValue? LoadExtensionDataSingle(this Entity e, Transaction tr, string key)
        {
            if (e.ExtensionDictionary.IsNull) return null;
            var reader = ((DBDictionary)tr.GetObject(e.ExtensionDictionary, OpenMode.ForRead)).OpenXrecordReader(tr, key);
            // The result is null when there is no extension dictionary, no Xrecord under the key,
            // or an empty one; otherwise only the first value is returned.
            return reader == null || reader.DataCount == 0 ? null : reader.Values[0];
        }
    }

    /// <summary>
    /// Reads the values of an Xrecord by position.
    /// </summary>
    public class XrecordReader
    {
        internal TypedValue[] Values { get; }
        public Xrecord Xrecord { get; }

        public XrecordReader(Xrecord x)
        {
            Xrecord = x;
            // Values are taken once here. A record without data gives an empty array, so DataCount
            // is 0 and no getter has a valid index.
            Values = x.Data?.AsArray() ?? new TypedValue[0];
        }

        public int DataCount => Values.Length;
        /// <summary>
        /// Strings and points are cast directly and throw InvalidCastException if another type is
        /// stored, while the numeric getters go through Convert.
        /// </summary>
        public string GetString(int i) => (string)Values[i].Value;
        public double GetDouble(int i) => Convert.ToDouble(Values[i].Value);
        public int GetInt(int i = 0) => Convert.ToInt32(Values[i].Value);
        public bool GetBool(int i) => Convert.ToBoolean(Values[i].Value);
        public Point3d GetPoint3d(int i) => (Point3d)Values[i].Value;
        /// <summary>
        /// Handles are resolved in the database of the Xrecord being read.
        /// </summary>
        public ObjectId GetObjectId(int i) => Values[i].GetObjectId(Xrecord.Database);
        /// <summary>
        /// ToList converts all values at once, so a bad value fails here rather than during later
        /// enumeration.
        /// </summary>
        public IEnumerable<T> GetAllAs<T>() => Enumerable.Range(0, DataCount).Select(Get<T>).ToList();

        /// <summary>Enums are kept as their int value.</summary>
        public T Get<T>(int i)
        {
            var t = typeof(T);
            if (t == typeof(ObjectId)) return (T)(object)GetObjectId(i);
            // The checks run in this order: ids through handle resolution, enums through their int
            // (a stored 2 becomes the member with value 2), then points and strings by cast, and
            // anything else by Convert.ChangeType.
            if (t.IsEnum) return (T)Enum.ToObject(t, GetInt(i));
            if (t == typeof(Point3d)) return (T)(object)GetPoint3d(i);
            if (t == typeof(string)) return (T)(object)GetString(i);
            return (T)Convert.ChangeType(Values[i].Value, t);
        }
    }

    /// <summary>
    /// Collects typed values for an Xrecord: numbers, texts, points and object ids.
    /// </summary>
    public class ResultBufferBuilder
    {
        private readonly List<TypedValue> values = new List<TypedValue>();

        /// <summary>
        /// Each Add uses a fixed DXF code per type (Int32, Real, Bool, Text, XCoordinate for
        /// points, SoftPointerId for ids), and values keep the order they were added in.
        /// </summary>
        public ResultBufferBuilder Add(int v) { values.Add(new TypedValue((int)DxfCode.Int32, v)); return this; }
        public ResultBufferBuilder Add(double v) { values.Add(new TypedValue((int)DxfCode.Real, v)); return this; }
        public ResultBufferBuilder Add(bool v) { values.Add(new TypedValue((int)DxfCode.Bool, v)); return this; }
        public ResultBufferBuilder Add(string v) { values.Add(new TypedValue((int)DxfCode.Text, v)); return this; }
        public ResultBufferBuilder Add(Point3d v) { values.Add(new TypedValue((int)DxfCode.XCoordinate, v)); return this; }
        public ResultBufferBuilder Add(ObjectId v) { values.Add(v.ToTypedValue()); return this; }
        public ResultBufferBuilder Add(params TypedValue[] v) { values.AddRange(v); return this; }
        public ResultBufferBuilder Add(int[] v) { foreach (var x in v) Add(x); return this; }
        public ResultBufferBuilder Add(ObjectId[] v) { foreach (var x in v) Add(x); return this; }

        /// <summary>Count null object ids (an element not drawn).</summary>
        public ResultBufferBuilder AddObjectIdNull(int code)
        {
            // Adds as many null ids as the argument gives, so 3 adds three null soft-pointer
            // entries and keeps the positions that readers index by.
            for (int i = 0; i < code; i++) Add(ObjectId.Null);
            return this;
        }

        public ResultBuffer GetResultBuffer() => new ResultBuffer(values.ToArray());
    }
}
