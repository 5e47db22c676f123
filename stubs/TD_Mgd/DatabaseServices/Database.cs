// Stand-in for the BricsCAD .NET API (TD_Mgd, Teigha.DatabaseServices): an in-memory drawing database,
// object ids, handles and database events.
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.Geometry;
using Teigha.Runtime;

namespace Teigha.DatabaseServices
{
    public enum OpenMode { ForRead = 0, ForWrite = 1, ForNotify = 2 }
    public enum FileOpenMode { OpenForReadAndReadShare = 1, OpenForReadAndWriteNoShare = 2, OpenForReadAndAllShare = 3, OpenTryForReadShare = 4 }
    public enum DwgVersion { Current = 33, AC1015 = 23, AC1024 = 31, AC1027 = 33, AC1032 = 35, Newest = 35 }
    public enum DuplicateRecordCloning { NotApplicable = 0, Ignore = 1, Replace = 2, MangleName = 4 }

    public struct Handle
    {
        public Handle(long value) { Value = value; }
        public long Value { get; }
        public override string ToString() => Value.ToString("X");
        public static bool operator ==(Handle a, Handle b) => a.Value == b.Value;
        public static bool operator !=(Handle a, Handle b) => a.Value != b.Value;
        public override bool Equals(object o) => o is Handle h && h.Value == Value;
        public override int GetHashCode() => Value.GetHashCode();
    }

    public struct ObjectId : IComparable<ObjectId>
    {
        internal ObjectId(Database db, long h) { Db = db; H = h; }
        internal readonly Database Db;
        internal readonly long H;
        public static ObjectId Null => default;
        public bool IsNull => Db == null;
        public bool IsValid => Db != null && Db.Lookup(H) != null;
        public bool IsErased => Db?.Lookup(H)?.IsErased ?? false;
        /// <summary>
        /// The stub checks only the object itself, whereas the library also counts an object as
        /// effectively erased when its owner is erased.
        /// </summary>
        public bool IsEffectivelyErased => IsErased;
        public bool IsResident => IsValid;
        public Handle Handle => new Handle(H);
        public Database Database => Db;
        /// <summary>
        /// The stub returns the handle value, whereas the library returns the address of the native
        /// object.
        /// </summary>
        public long OldIdPtr => H;
        public RXClass ObjectClass => Db?.Lookup(H) is DBObject o ? RXClass.GetClass(o.GetType()) : null;
        public DBObject GetObject(OpenMode mode) => GetObject(mode, false);
        public DBObject GetObject(OpenMode mode, bool openErased) => GetObject(mode, openErased, false);
        /// <summary>
        /// The stub ignores forceOpenOnLockedLayer.
        /// </summary>
        public DBObject GetObject(OpenMode mode, bool openErased, bool forceOpenOnLockedLayer)
        {
            var tr = Db?.TransactionManager.TopTransaction ?? throw new Teigha.Runtime.Exception(ErrorStatus.NoActiveTransactions);
            return tr.GetObject(this, mode, openErased);
        }
        public DBObject Open(OpenMode mode) => Db.Open(this, mode, false);
        public DBObject Open(OpenMode mode, bool openErased) => Db.Open(this, mode, openErased);
        public static bool operator ==(ObjectId a, ObjectId b) => a.Db == b.Db && a.H == b.H;
        public static bool operator !=(ObjectId a, ObjectId b) => !(a == b);
        public override bool Equals(object o) => o is ObjectId i && i == this;
        public override int GetHashCode() => H.GetHashCode();
        public int CompareTo(ObjectId o) => H.CompareTo(o.H);
        public override string ToString() => IsNull ? "(0)" : "(" + H + ")";
    }

    public class ObjectIdCollection : List<ObjectId>
    {
        public ObjectIdCollection() { }
        public ObjectIdCollection(ObjectId[] ids) : base(ids) { }
    }

    public class ObjectEventArgs : EventArgs
    {
        public ObjectEventArgs(DBObject o) { DBObject = o; }
        public DBObject DBObject { get; }
    }
    public class ObjectErasedEventArgs : ObjectEventArgs
    {
        public ObjectErasedEventArgs(DBObject o, bool erased) : base(o) { Erased = erased; }
        public bool Erased { get; }
    }
    public delegate void ObjectEventHandler(object sender, ObjectEventArgs e);
    public delegate void ObjectErasedEventHandler(object sender, ObjectErasedEventArgs e);

    public class Database : DisposableWrapper
    {
        readonly Dictionary<long, DBObject> objects = new Dictionary<long, DBObject>();
        long nextHandle = 0x20;

        public Database() : this(true, false) { }
        /// <summary>
        /// The stub ignores both arguments and always builds the default tables, layer 0, the
        /// standard linetypes and the standard styles. The library gives an empty database when
        /// buildDefaultDrawing is false, meant to be filled by ReadDwgFile.
        /// </summary>
        public Database(bool buildDefaultDrawing, bool noDocument)
        {
            TransactionManager = new TransactionManager(this);
            BlockTableId = AddOwned(new BlockTable(), ObjectId.Null);
            LayerTableId = AddOwned(new LayerTable(), ObjectId.Null);
            LinetypeTableId = AddOwned(new LinetypeTable(), ObjectId.Null);
            TextStyleTableId = AddOwned(new TextStyleTable(), ObjectId.Null);
            RegAppTableId = AddOwned(new RegAppTable(), ObjectId.Null);
            DimStyleTableId = AddOwned(new DimStyleTable(), ObjectId.Null);
            ViewportTableId = AddOwned(new ViewportTable(), ObjectId.Null);
            UcsTableId = AddOwned(new UcsTable(), ObjectId.Null);
            ViewTableId = AddOwned(new ViewTable(), ObjectId.Null);
            NamedObjectsDictionaryId = AddOwned(new DBDictionary(), ObjectId.Null);
            var bt = (BlockTable)Lookup(BlockTableId.H);
            var ms = new BlockTableRecord { Name = BlockTableRecord.ModelSpace };
            bt.AddRecord(ms); bt.AddRecord(new BlockTableRecord { Name = BlockTableRecord.PaperSpace });
            CurrentSpaceId = ms.ObjectId;
            ((LayerTable)Lookup(LayerTableId.H)).AddRecord(new LayerTableRecord { Name = "0" });
            var lt = (LinetypeTable)Lookup(LinetypeTableId.H);
            lt.AddRecord(new LinetypeTableRecord { Name = "ByBlock" }); lt.AddRecord(new LinetypeTableRecord { Name = "ByLayer" });
            lt.AddRecord(new LinetypeTableRecord { Name = "Continuous", AsciiDescription = "Solid line" });
            ((TextStyleTable)Lookup(TextStyleTableId.H)).AddRecord(new TextStyleTableRecord { Name = "Standard", FileName = "txt" });
            ((RegAppTable)Lookup(RegAppTableId.H)).AddRecord(new RegAppTableRecord { Name = "ACAD" });
            ((DimStyleTable)Lookup(DimStyleTableId.H)).AddRecord(new DimStyleTableRecord { Name = "Standard" });
            var nod = (DBDictionary)Lookup(NamedObjectsDictionaryId.H);
            GroupDictionaryId = nod.SetAt("ACAD_GROUP", new DBDictionary());
            LayoutDictionaryId = nod.SetAt("ACAD_LAYOUT", new DBDictionary());
            ImageDictionaryId = ObjectId.Null;
            Clayer = LayerZero; Celtype = ((LinetypeTable)Lookup(LinetypeTableId.H))["ByLayer"];
            Textstyle = ((TextStyleTable)Lookup(TextStyleTableId.H))["Standard"];
            // Objects made while the database is built start a fresh undo history.
            foreach (var o in objects.Values) o.Close();
        }

        public TransactionManager TransactionManager { get; }
        public ObjectId BlockTableId { get; }
        public ObjectId LayerTableId { get; }
        public ObjectId LinetypeTableId { get; }
        public ObjectId TextStyleTableId { get; }
        public ObjectId RegAppTableId { get; }
        public ObjectId DimStyleTableId { get; }
        public ObjectId ViewportTableId { get; }
        public ObjectId UcsTableId { get; }
        public ObjectId ViewTableId { get; }
        public ObjectId NamedObjectsDictionaryId { get; }
        public ObjectId GroupDictionaryId { get; }
        public ObjectId LayoutDictionaryId { get; }
        public ObjectId ImageDictionaryId { get; internal set; }
        public ObjectId CurrentSpaceId { get; }
        public ObjectId LayerZero => ((LayerTable)Lookup(LayerTableId.H))["0"];
        public ObjectId ContinuousLinetype => ((LinetypeTable)Lookup(LinetypeTableId.H))["Continuous"];
        public ObjectId ByLayerLinetype => ((LinetypeTable)Lookup(LinetypeTableId.H))["ByLayer"];
        public ObjectId ByBlockLinetype => ((LinetypeTable)Lookup(LinetypeTableId.H))["ByBlock"];
        public ObjectId Clayer { get; set; }
        public ObjectId Celtype { get; set; }
        public ObjectId Textstyle { get; set; }
        public Teigha.Colors.Color Cecolor { get; set; } = Teigha.Colors.Color.FromColorIndex(Teigha.Colors.ColorMethod.ByLayer, 256);
        public double Ltscale { get; set; } = 1;
        public double Celtscale { get; set; } = 1;
        public double Textsize { get; set; } = 2.5;
        public int Pdmode { get; set; }
        public double Pdsize { get; set; }
        public Point3d Insbase { get; set; }
        public Point3d Extmin { get { var e = ModelExtents(); return e?.MinPoint ?? new Point3d(); } }
        public Point3d Extmax { get { var e = ModelExtents(); return e?.MaxPoint ?? new Point3d(); } }
        public bool TileMode { get; set; } = true;
        public string Filename { get; internal set; } = "";
        public string OriginalFileName => Filename;
        public int Insunits { get; set; }
        public bool UndoRecording { get; set; } = true;

        public event ObjectEventHandler ObjectAppended;
        public event ObjectEventHandler ObjectModified;
        public event ObjectErasedEventHandler ObjectErased;
        public event ObjectEventHandler ObjectOpenedForModify;
        public event EventHandler BeginSave;

        internal DBObject Lookup(long h) => objects.TryGetValue(h, out var o) ? o : null;
        internal IEnumerable<DBObject> AllObjects => objects.Values.ToList();

        /// <summary>Leaves in ids only the layers that no entity, erased ones aside, lies on (the caller keeps CLAYER).</summary>
        public void Purge(ObjectIdCollection ids)
        {
            // Only layer records are filtered, and only by whether an entity names them. Any other
            // kind of object stays in ids, whereas the library removes every object that something
            // in the database references.
            var used = AllObjects.OfType<Entity>().Where(e => !e.IsErased).Select(e => e.Layer).ToList();
            ids.RemoveAll(id => Lookup(id.H) is LayerTableRecord l && used.Contains(l.Name, StringComparer.OrdinalIgnoreCase));
        }

        /// <summary>Gives the object a handle and an owner; it is then part of this database.</summary>
        internal ObjectId AddOwned(DBObject o, ObjectId owner)
        {
            if (o.Db != null) throw new Teigha.Runtime.Exception(ErrorStatus.AlreadyInDb);
            var h = nextHandle++;
            o.Db = this; o.H = h; o.OwnerId = owner;
            objects[h] = o;
            o.OpenState = OpenMode.ForWrite;
            o.IsNewObject = true;
            var top = TransactionManager.TopTransaction;
            if (top != null) { top.Track(o); top.Created.Add(o); }
            ObjectAppended?.Invoke(this, new ObjectEventArgs(o));
            return o.ObjectId;
        }
        internal void Remove(DBObject o) { objects.Remove(o.H); o.Db = null; }
        internal void RaiseModified(DBObject o) => ObjectModified?.Invoke(this, new ObjectEventArgs(o));
        internal void RaiseErased(DBObject o, bool erased) => ObjectErased?.Invoke(this, new ObjectErasedEventArgs(o, erased));
        internal void RaiseOpenedForModify(DBObject o) => ObjectOpenedForModify?.Invoke(this, new ObjectEventArgs(o));

        internal DBObject Open(ObjectId id, OpenMode mode, bool openErased)
        {
            var o = Lookup(id.H) ?? throw new Teigha.Runtime.Exception(ErrorStatus.NullObjectId);
            if (o.IsErased && !openErased) throw new Teigha.Runtime.Exception(ErrorStatus.WasErased);
            if (mode == OpenMode.ForWrite) o.UpgradeOpen(); else if (o.OpenState == null) o.OpenState = OpenMode.ForRead;
            return o;
        }

        /// <summary>
        /// The stub ignores createIfNotFound and identifier and throws for an unknown handle. The
        /// library can create an id for a handle it does not hold yet.
        /// </summary>
        public ObjectId GetObjectId(bool createIfNotFound, Handle handle, int identifier)
        {
            if (Lookup(handle.Value) != null) return new ObjectId(this, handle.Value);
            throw new Teigha.Runtime.Exception(ErrorStatus.NullHandle, "handle " + handle + " not in database");
        }
        public bool TryGetObjectId(Handle handle, out ObjectId id)
        {
            id = Lookup(handle.Value) != null ? new ObjectId(this, handle.Value) : ObjectId.Null;
            return !id.IsNull;
        }

        Extents3d? ModelExtents()
        {
            var ms = (BlockTableRecord)Lookup(((BlockTable)Lookup(BlockTableId.H))[BlockTableRecord.ModelSpace].H);
            Extents3d? e = null;
            foreach (var id in ms)
                if (Lookup(id.H) is Entity en && en.TryGetExtents(out var x)) { if (e == null) e = x; else { var t = e.Value; t.AddExtents(x); e = t; } }
            return e;
        }

        /// <summary>Reads a drawing in the stand-in's text format (see DrawingFile).</summary>
        public void ReadDwgFile(string fileName, FileOpenMode mode, bool allowCPConversion, string password)
        {
            var path = HostApplicationServices.ResolvePath(fileName);
            if (!System.IO.File.Exists(path)) throw new Teigha.Runtime.Exception(ErrorStatus.FileNotFound, "file not found: " + fileName);
            DrawingFile.Read(this, path);
            Filename = fileName;
        }
        public void ReadDwgFile(string fileName, System.IO.FileShare share, bool allowCPConversion, string password) => ReadDwgFile(fileName, FileOpenMode.OpenForReadAndAllShare, allowCPConversion, password);
        /// <summary>
        /// The body is empty in this stub, whereas the library closes the input file.
        /// </summary>
        public void CloseInput(bool closeFile) { }
        /// <summary>
        /// The stub ignores the version and writes its own text format, whereas the library writes
        /// a DWG file of the requested version.
        /// </summary>
        public void SaveAs(string fileName, DwgVersion version) { BeginSave?.Invoke(this, EventArgs.Empty); DrawingFile.Write(this, HostApplicationServices.ResolvePath(fileName)); Filename = fileName; }
        public void SaveAs(string fileName, bool bBakAndRename, DwgVersion version, object security) => SaveAs(fileName, version);

        /// <summary>Copies the model space of the source into a new block definition of this database.</summary>
        public ObjectId Insert(string blockName, Database source, bool preserveSourceDatabase)
        {
            // The stub ignores preserveSourceDatabase and copies only the entities of the source
            // model space. It does not merge the source's symbol tables as the library does.
            var bt = (BlockTable)Lookup(BlockTableId.H);
            var btr = new BlockTableRecord { Name = blockName, Origin = source.Insbase };
            var id = bt.AddRecord(btr);
            var sms = (BlockTableRecord)source.Lookup(((BlockTable)source.Lookup(source.BlockTableId.H))[BlockTableRecord.ModelSpace].H);
            foreach (var eid in sms)
            {
                var e = (Entity)source.Lookup(eid.H);
                var c = (Entity)e.CloneInto(this);
                btr.AppendEntity(c);
            }
            return id;
        }
        /// <summary>Copies the given objects (entities) into the owner (a block table record) of this or another database.</summary>
        public void WblockCloneObjects(ObjectIdCollection ids, ObjectId owner, IdMapping mapping, DuplicateRecordCloning cloning, bool deferTranslation)
            => owner.Database.DeepCloneObjects(ids, owner, mapping, deferTranslation);
        /// <summary>
        /// The stub ignores deferTranslation and copies entities without translating their
        /// references. WblockCloneObjects also drops its DuplicateRecordCloning when it forwards
        /// here, whereas the library uses it to settle duplicate records.
        /// </summary>
        public void DeepCloneObjects(ObjectIdCollection ids, ObjectId owner, IdMapping mapping, bool deferTranslation)
        {
            var target = (BlockTableRecord)owner.Database.Lookup(owner.H);
            foreach (var id in ids)
            {
                var c = (Entity)((Entity)id.Db.Lookup(id.H)).CloneInto(owner.Database);
                var nid = target.AppendEntity(c);
                mapping?.Add(new IdPair(id, nid, true));
            }
        }
        /// <summary>A new database whose model space holds copies of the given entities.</summary>
        public Database Wblock(ObjectIdCollection ids, Point3d basePoint)
        {
            var db = new Database(true, true) { Insbase = basePoint };
            var ms = (BlockTable)db.Lookup(db.BlockTableId.H);
            db.DeepCloneObjects(ids, ms[BlockTableRecord.ModelSpace], null, false);
            return db;
        }
        public void LoadLineTypeFile(string lineTypeName, string fileName) => LinetypeFile.Load(this, lineTypeName, HostApplicationServices.FindFileOrNull(fileName) ?? fileName);

        protected override void OnDispose() { }
    }

    public class IdPair
    {
        public IdPair(ObjectId key, ObjectId value, bool isCloned) { Key = key; Value = value; IsCloned = isCloned; }
        public ObjectId Key { get; }
        public ObjectId Value { get; }
        public bool IsCloned { get; }
    }
    public class IdMapping : List<IdPair>, IDisposable
    {
        public IdPair this[ObjectId key] => this.First(p => p.Key == key);
        public void Dispose() { }
    }
}
