// Stand-in for the BricsCAD .NET API (TD_Mgd, Teigha.DatabaseServices): the base of all database objects.
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.Runtime;

namespace Teigha.DatabaseServices
{
    public abstract class DBObject : Teigha.GraphicsInterface.Drawable
    {
        internal static readonly string[] UndoFields = { nameof(erased), nameof(xdata), nameof(extDict), nameof(ErasedChanged) };
        internal Database Db;
        internal long H;
        internal OpenMode? OpenState;
        internal readonly HashSet<Transaction> Owners = new HashSet<Transaction>();
        bool erased;
        internal bool ErasedChanged;
        List<TypedValue> xdata;
        ObjectId extDict;

        public ObjectId ObjectId => Db == null ? ObjectId.Null : new ObjectId(Db, H);
        public override ObjectId Id => ObjectId;
        public Handle Handle => new Handle(H);
        public ObjectId OwnerId { get; internal set; }
        public Database Database => Db;
        public bool IsErased => erased;
        public bool IsNewObject { get; internal set; }
        public bool IsWriteEnabled => Db == null || OpenState == OpenMode.ForWrite;
        public bool IsReadEnabled => Db == null || OpenState != null;
        /// <summary>
        /// The stub always reports false, whereas the library reports whether the object is open
        /// for notify.
        /// </summary>
        public bool IsNotifyEnabled => false;
        public bool IsModified => OpenState == OpenMode.ForWrite;
        /// <summary>
        /// The stub always reports false, whereas the library reports true while an undo is
        /// replaying changes to the object.
        /// </summary>
        public bool IsUndoing => false;
        public bool IsTransactionResident => Owners.Count > 0;
        public ObjectId ExtensionDictionary => extDict;

        internal void Close() { OpenState = null; IsNewObject = false; ErasedChanged = false; }

        /// <summary>Setters call this: a database object must be open for write.</summary>
        protected internal void AssertWrite()
        {
            if (Db != null && OpenState != OpenMode.ForWrite)
            {
                if (OpenState == null && Owners.Count == 0 && !IsNewObject) return; // closed objects kept by the caller
                throw new Teigha.Runtime.Exception(ErrorStatus.NotOpenForWrite);
            }
        }

        public void UpgradeOpen()
        {
            if (Db == null || OpenState == OpenMode.ForWrite) return;
            var tr = Owners.LastOrDefault() ?? Db.TransactionManager.TopTransaction;
            if (tr != null) { tr.Track(this); tr.Snapshot(this); }
            OpenState = OpenMode.ForWrite;
            Db.RaiseOpenedForModify(this);
        }
        public void DowngradeOpen() { if (Db != null && OpenState == OpenMode.ForWrite) OpenState = OpenMode.ForRead; }
        public void UpgradeFromNotify() => UpgradeOpen();
        /// <summary>
        /// The body is empty in this stub, whereas the library downgrades a write-open object to
        /// notify.
        /// </summary>
        public void DowngradeToNotify(bool wasWritable) { }
        public void Close(bool dummy) => Close();
        public void Cancel() => Close();

        public void Erase() => Erase(true);
        public virtual void Erase(bool erasing)
        {
            if (Db == null) throw new Teigha.Runtime.Exception(ErrorStatus.NotInDatabase);
            AssertWrite();
            if (erased == erasing) return;
            erased = erasing; ErasedChanged = !ErasedChanged;
            OnErased(erasing);
        }
        protected internal virtual void OnErased(bool erasing) { }

        public void CreateExtensionDictionary()
        {
            if (!extDict.IsNull) return;
            if (Db == null) throw new Teigha.Runtime.Exception(ErrorStatus.NotInDatabase);
            AssertWrite();
            extDict = Db.AddOwned(new DBDictionary(), ObjectId);
        }
        public void ReleaseExtensionDictionary() { AssertWrite(); extDict = ObjectId.Null; }

        /// <summary>Extended data, grouped by application name (code 1001).</summary>
        public ResultBuffer XData
        {
            get => xdata == null || xdata.Count == 0 ? null : new ResultBuffer(xdata.ToArray());
            set
            {
                AssertWrite();
                if (value == null) return;
                xdata = xdata ?? new List<TypedValue>();
                foreach (var group in SplitByApp(value.AsArray()))
                {
                    var name = (string)group[0].Value;
                    if (Db != null && !((RegAppTable)Db.Lookup(Db.RegAppTableId.H)).Has(name))
                        throw new Teigha.Runtime.Exception(ErrorStatus.KeyNotFound, "application " + name + " is not registered");
                    var old = SplitByApp(xdata.ToArray()).FirstOrDefault(g => (string)g[0].Value == name);
                    var rest = SplitByApp(xdata.ToArray()).Where(g => (string)g[0].Value != name).SelectMany(g => g).ToList();
                    if (group.Count > 1) rest.AddRange(group);
                    xdata = rest;
                }
            }
        }
        public ResultBuffer GetXDataForApplication(string appName)
        {
            var g = xdata == null ? null : SplitByApp(xdata.ToArray()).FirstOrDefault(x => (string)x[0].Value == appName);
            return g == null ? null : new ResultBuffer(g.ToArray());
        }
        static List<List<TypedValue>> SplitByApp(TypedValue[] values)
        {
            var r = new List<List<TypedValue>>();
            foreach (var v in values)
            {
                if (v.TypeCode == (short)DxfCode.ExtendedDataRegAppName) r.Add(new List<TypedValue>());
                if (r.Count == 0) throw new Teigha.Runtime.Exception(ErrorStatus.InvalidInput, "xdata must start with an application name");
                r[r.Count - 1].Add(v);
            }
            return r;
        }

        /// <summary>A copy that is not in any database.</summary>
        public override object Clone()
        {
            var c = (DBObject)MemberwiseClone();
            c.Db = null; c.H = 0; c.OpenState = null; c.IsNewObject = false; c.OwnerId = ObjectId.Null;
            typeof(DBObject).GetField(nameof(Owners), System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(c, new HashSet<Transaction>());
            c.erased = false; c.ErasedChanged = false; c.extDict = ObjectId.Null;
            c.xdata = xdata?.ToList();
            c.CopyDeep(this);
            return c;
        }
        /// <summary>Subclasses copy their lists here, so a clone does not share them.</summary>
        protected internal virtual void CopyDeep(DBObject source) { }
        internal DBObject CloneInto(Database target) => (DBObject)Clone();

        /// <summary>
        /// The stub always throws NotImplementedYet, whereas the library exchanges the identities
        /// of the two objects, optionally together with their xdata and extension dictionaries.
        /// </summary>
        public void SwapIdWith(ObjectId other, bool swapXdata, bool swapExtDict) => throw new Teigha.Runtime.Exception(ErrorStatus.NotImplementedYet);
        public override string ToString() => GetType().Name + " " + Handle;
    }

    public class DBObjectCollection : List<DBObject>, IDisposable
    {
        public void Dispose() { foreach (var o in this) if (o.Database == null) o.Dispose(); }
    }
}
