// Stand-in for the BricsCAD .NET API (TD_Mgd, Teigha.DatabaseServices): transactions with undo on abort.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Teigha.Runtime;

namespace Teigha.DatabaseServices
{
    public class TransactionManager
    {
        internal readonly List<Transaction> Stack = new List<Transaction>();
        internal TransactionManager(Database db) { Database = db; }
        public Database Database { get; }
        public Transaction TopTransaction => Stack.Count == 0 ? null : Stack[Stack.Count - 1];
        public int NumberOfActiveTransactions => Stack.Count;
        public Transaction StartTransaction() { var t = new Transaction(this); Stack.Add(t); return t; }
        /// <summary>
        /// Gives an ordinary Transaction here, unlike the real API, which returns an
        /// OpenCloseTransaction.
        /// </summary>
        public Transaction StartOpenCloseTransaction() => StartTransaction();
        public DBObject GetObject(ObjectId id, OpenMode mode) => GetObject(id, mode, false);
        public DBObject GetObject(ObjectId id, OpenMode mode, bool openErased)
            => (TopTransaction ?? throw new Teigha.Runtime.Exception(ErrorStatus.NoActiveTransactions)).GetObject(id, mode, openErased);
        public void AddNewlyCreatedDBObject(DBObject o, bool add) => TopTransaction?.AddNewlyCreatedDBObject(o, add);
        /// <summary>
        /// These three do nothing in this stub; the real API refreshes or defers the drawing
        /// display.
        /// </summary>
        public void QueueForGraphicsFlush() { }
        public void FlushGraphics() { }
        public void EnableGraphicsFlush(bool enable) { }
    }

    public class Transaction : DisposableWrapper
    {
        readonly TransactionManager manager;
        readonly List<DBObject> opened = new List<DBObject>();
        /// <summary>Objects added to the database while this transaction was the top one; an abort removes them.</summary>
        internal readonly HashSet<DBObject> Created = new HashSet<DBObject>();
        readonly Dictionary<DBObject, Dictionary<FieldInfo, object>> snapshots = new Dictionary<DBObject, Dictionary<FieldInfo, object>>();
        bool done;
        internal Transaction(TransactionManager m) { manager = m; }
        public TransactionManager TransactionManager => manager;

        public DBObject GetObject(ObjectId id, OpenMode mode) => GetObject(id, mode, false, false);
        public DBObject GetObject(ObjectId id, OpenMode mode, bool openErased) => GetObject(id, mode, openErased, false);
        public DBObject GetObject(ObjectId id, OpenMode mode, bool openErased, bool forceOpenOnLockedLayer)
        {
            if (id.IsNull) throw new Teigha.Runtime.Exception(ErrorStatus.NullObjectId);
            var o = id.Db.Lookup(id.H) ?? throw new Teigha.Runtime.Exception(ErrorStatus.NullObjectId, "object " + id + " not in the database");
            if (o.IsErased && !openErased) throw new Teigha.Runtime.Exception(ErrorStatus.WasErased);
            var owner = id.Db.TransactionManager.TopTransaction ?? this;
            owner.Track(o);
            if (mode == OpenMode.ForWrite) o.UpgradeOpen();
            else if (o.OpenState == null) o.OpenState = OpenMode.ForRead;
            return o;
        }

        internal void Track(DBObject o) { if (!opened.Contains(o)) opened.Add(o); o.Owners.Add(this); }

        /// <summary>Remembers the object's state the first time it becomes writable here.</summary>
        internal void Snapshot(DBObject o)
        {
            if (o.IsNewObject || snapshots.ContainsKey(o)) return;
            snapshots[o] = Fields(o.GetType()).ToDictionary(f => f, f => CopyValue(f.GetValue(o)));
        }
        static IEnumerable<FieldInfo> Fields(Type t)
        {
            for (; t != null && t != typeof(Teigha.GraphicsInterface.Drawable); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly))
                    if (t != typeof(DBObject) || DBObject.UndoFields.Contains(f.Name)) yield return f;
        }
        static object CopyValue(object v)
        {
            if (v is Array a) return a.Clone();
            if (v is IList l && v.GetType().IsGenericType) { var c = (IList)Activator.CreateInstance(v.GetType()); foreach (var x in l) c.Add(x); return c; }
            if (v is IDictionary d && v.GetType().IsGenericType) { var c = (IDictionary)Activator.CreateInstance(v.GetType()); foreach (DictionaryEntry x in d) c.Add(x.Key, x.Value); return c; }
            return v;
        }

        public void AddNewlyCreatedDBObject(DBObject o, bool addToTransaction)
        {
            if (!addToTransaction) return;
            if (o.Db == null) throw new Teigha.Runtime.Exception(ErrorStatus.NotInDatabase);
            Track(o);
        }

        public void Commit()
        {
            if (done) throw new InvalidOperationException("transaction already ended");
            done = true;
            var parent = ParentTransaction();
            foreach (var o in opened.ToList())
            {
                o.Owners.Remove(this);
                if (parent != null) { parent.Adopt(o, snapshots.TryGetValue(o, out var s) ? s : null); if (Created.Contains(o)) parent.Created.Add(o); continue; }
                if (o.OpenState == OpenMode.ForWrite && o.Db != null)
                {
                    if (o.ErasedChanged) o.Db.RaiseErased(o, o.IsErased);
                    else if (!o.IsErased) o.Db.RaiseModified(o);
                }
                if (o.Owners.Count == 0) o.Close();
            }
            End();
        }
        Transaction ParentTransaction() { var i = manager.Stack.IndexOf(this); return i > 0 ? manager.Stack[i - 1] : null; }
        void Adopt(DBObject o, Dictionary<FieldInfo, object> snap)
        {
            Track(o);
            if (snap != null && !snapshots.ContainsKey(o)) snapshots[o] = snap;
        }

        public void Abort()
        {
            if (done) return;
            done = true;
            foreach (var kv in snapshots)
                foreach (var f in kv.Value) f.Key.SetValue(kv.Key, f.Value);
            foreach (var o in opened.ToList())
            {
                o.Owners.Remove(this);
                if (Created.Contains(o) && o.Db != null) o.Db.Remove(o);
                if (o.Owners.Count == 0) o.Close();
            }
            End();
        }
        void End() { manager.Stack.Remove(this); }
        protected override void OnDispose() { if (!done) Abort(); }
    }
}
