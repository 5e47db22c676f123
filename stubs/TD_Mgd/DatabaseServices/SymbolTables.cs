// Stand-in for the BricsCAD .NET API (TD_Mgd, Teigha.DatabaseServices): symbol tables and their records.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Teigha.Colors;
using Teigha.Geometry;
using Teigha.Runtime;

namespace Teigha.DatabaseServices
{
    public abstract class SymbolTable : DBObject, IEnumerable<ObjectId>
    {
        readonly List<ObjectId> records = new List<ObjectId>();
        IEnumerable<SymbolTableRecord> Live => records.Select(i => (SymbolTableRecord)Db.Lookup(i.H)).Where(r => r != null && !r.IsErased);
        public bool Has(string name) => Find(name) != null;
        public bool Has(ObjectId id) => records.Contains(id) && !id.IsErased;
        SymbolTableRecord Find(string name) => Live.FirstOrDefault(r => string.Equals(r.Name, name, StringComparison.OrdinalIgnoreCase));
        public ObjectId this[string name] => Find(name)?.ObjectId ?? throw new Teigha.Runtime.Exception(ErrorStatus.KeyNotFound, "'" + name + "' not found");
        public ObjectId Add(SymbolTableRecord record)
        {
            AssertWrite();
            return AddRecord(record);
        }
        internal ObjectId AddRecord(SymbolTableRecord record)
        {
            if (string.IsNullOrEmpty(record.Name)) throw new Teigha.Runtime.Exception(ErrorStatus.InvalidInput, "record needs a name");
            if (Has(record.Name)) throw new Teigha.Runtime.Exception(ErrorStatus.DuplicateKey, "'" + record.Name + "' exists");
            var id = Db.AddOwned(record, ObjectId);
            records.Add(id);
            return id;
        }
        /// <summary>Removes the name from the table (the record is erased separately).</summary>
        public void RemoveField(string name) { AssertWrite(); var r = Find(name); if (r == null) throw new Teigha.Runtime.Exception(ErrorStatus.KeyNotFound); records.Remove(r.ObjectId); }
        /// <summary>
        /// IncludingErased returns this table unchanged, so enumerating it still skips erased
        /// records, unlike the library, where it includes them.
        /// </summary>
        public SymbolTable IncludingErased => this;
        public IEnumerator<ObjectId> GetEnumerator() => Live.Select(r => r.ObjectId).ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public abstract class SymbolTableRecord : DBObject
    {
        string name;
        public string Name { get => name; set { AssertWrite(); name = value; } }
        public bool IsDependent => name != null && name.Contains("|");
        /// <summary>
        /// Fixed to true in this stub; in the library it reports whether a dependent record's
        /// external reference was resolved.
        /// </summary>
        public bool IsResolved => true;
    }

    public class BlockTable : SymbolTable { }
    public class LayerTable : SymbolTable { }
    public class LinetypeTable : SymbolTable { }
    public class TextStyleTable : SymbolTable { }
    public class RegAppTable : SymbolTable { }
    public class DimStyleTable : SymbolTable { }
    public class ViewportTable : SymbolTable { }
    public class UcsTable : SymbolTable { }
    public class ViewTable : SymbolTable { }

    public class RegAppTableRecord : SymbolTableRecord { }
    public class DimStyleTableRecord : SymbolTableRecord { }
    public class UcsTableRecord : SymbolTableRecord { }
    public class AbstractViewTableRecord : SymbolTableRecord
    {
        public Point2d CenterPoint { get; set; }
        public double Height { get; set; } = 100;
        public double Width { get; set; } = 150;
        public Point3d Target { get; set; }
        public Vector3d ViewDirection { get; set; } = Vector3d.ZAxis;
        public double ViewTwist { get; set; }
        public double LensLength { get; set; } = 50;
        public bool PerspectiveEnabled { get; set; }
    }
    public class ViewTableRecord : AbstractViewTableRecord { }
    public class ViewportTableRecord : AbstractViewTableRecord { }

    public class BlockTableRecord : SymbolTableRecord, IEnumerable<ObjectId>
    {
        public const string ModelSpace = "*Model_Space";
        public const string PaperSpace = "*Paper_Space";
        List<ObjectId> entities = new List<ObjectId>();
        Point3d origin;
        string comments = "";
        public Point3d Origin { get => origin; set { AssertWrite(); origin = value; } }
        public string Comments { get => comments; set { AssertWrite(); comments = value; } }
        public bool Explodable { get; set; } = true;
        public UnitsValue Units { get; set; }
        public BlockScaling BlockScaling { get; set; }
        public bool IsLayout => Name != null && Name.StartsWith("*") && (Name.StartsWith(ModelSpace, StringComparison.OrdinalIgnoreCase) || Name.StartsWith(PaperSpace, StringComparison.OrdinalIgnoreCase));
        public bool IsAnonymous => Name != null && Name.StartsWith("*") && !IsLayout;
        /// <summary>
        /// These three are fixed to false and LayoutId to null in this stub, unlike the library,
        /// which reports external-reference, overlay and dynamic-block state and the layout of a
        /// layout block.
        /// </summary>
        public bool IsFromExternalReference => false;
        public bool IsFromOverlayReference => false;
        public bool IsDynamicBlock => false;
        public ObjectId LayoutId => ObjectId.Null;
        IEnumerable<Entity> Live => entities.Select(i => Db?.Lookup(i.H) as Entity).Where(e => e != null && !e.IsErased);
        public bool HasAttributeDefinitions => Live.OfType<AttributeDefinition>().Any();
        public BlockTableRecord IncludingErased => this;

        public ObjectId AppendEntity(Entity entity)
        {
            if (Db == null) throw new Teigha.Runtime.Exception(ErrorStatus.NotInDatabase, "block record is not in a database");
            AssertWrite();
            var id = Db.AddOwned(entity, ObjectId);
            entity.TakeCurrentLayer();
            entity.OnAppended(this);
            entities.Add(id);
            return id;
        }
        internal void Detach(ObjectId id) => entities.Remove(id);
        /// <summary>The draw order of this block, kept in its extension dictionary (made on first use).</summary>
        public ObjectId DrawOrderTableId
        {
            get
            {
                if (ExtensionDictionary.IsNull) { var w = OpenState; OpenState = OpenMode.ForWrite; CreateExtensionDictionary(); OpenState = w; }
                var d = (DBDictionary)Db.Lookup(ExtensionDictionary.H);
                if (d.Contains("ACAD_SORTENTS")) return d.GetAt("ACAD_SORTENTS");
                var w2 = d.OpenState; d.OpenState = OpenMode.ForWrite;
                var id = d.SetAt("ACAD_SORTENTS", new DrawOrderTable());
                d.OpenState = w2; ((DrawOrderTable)Db.Lookup(id.H)).OwnerId = ObjectId;
                return id;
            }
        }

        /// <summary>Block references to this definition, found by scanning the database.</summary>
        public ObjectIdCollection GetBlockReferenceIds(bool directOnly, bool forceValidity)
        {
            // Both flags are ignored here, so only direct references are found; in the library a
            // false directOnly also returns nested references.
            var r = new ObjectIdCollection();
            if (Db == null) return r;
            foreach (var o in Db.AllObjects)
                if (o is BlockReference br && !br.IsErased && br.BlockTableRecord == ObjectId && !(o is AttributeReference)) r.Add(br.ObjectId);
            return r;
        }
        /// <summary>
        /// Always empty in this stub; the library returns the anonymous blocks made from a dynamic
        /// block.
        /// </summary>
        public ObjectIdCollection GetAnonymousBlockIds() => new ObjectIdCollection();
        public IEnumerator<ObjectId> GetEnumerator() => Live.Select(e => e.ObjectId).ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        protected internal override void CopyDeep(DBObject source) { entities = new List<ObjectId>(); }
    }

    public enum UnitsValue { Undefined = 0, Inches = 1, Feet = 2, Millimeters = 4, Centimeters = 5, Meters = 6 }
    public enum BlockScaling { Any = 0, Uniform = 1 }

    public class LayerTableRecord : SymbolTableRecord
    {
        Color color = Color.FromColorIndex(ColorMethod.ByAci, 7);
        bool frozen, off, locked;
        ObjectId linetype;
        LineWeight lineWeight = LineWeight.ByLineWeightDefault;
        public Color Color { get => color; set { AssertWrite(); color = value; } }
        public bool IsFrozen { get => frozen; set { AssertWrite(); frozen = value; } }
        public bool IsOff { get => off; set { AssertWrite(); off = value; } }
        public bool IsLocked { get => locked; set { AssertWrite(); locked = value; } }
        public bool IsHidden { get; set; }
        public bool IsPlottable { get; set; } = true;
        /// <summary>
        /// Fixed to true in this stub; the library gives a real answer only after GenerateUsageData
        /// has run on the layer table.
        /// </summary>
        public bool IsUsed => true;
        public bool ViewportVisibilityDefault { get; set; }
        public string Description { get; set; } = "";
        public ObjectId LinetypeObjectId { get => linetype.IsNull && Db != null ? Db.ContinuousLinetype : linetype; set { AssertWrite(); linetype = value; } }
        public LineWeight LineWeight { get => lineWeight; set { AssertWrite(); lineWeight = value; } }
        public Transparency Transparency { get; set; }
    }

    public class LinetypeTableRecord : SymbolTableRecord
    {
        List<double> dashes = new List<double>();
        public string AsciiDescription { get; set; } = "";
        public string Comments { get; set; } = "";
        public double PatternLength { get; set; }
        public bool IsScaledToFit { get; set; }
        public int NumDashes { get => dashes.Count; set { AssertWrite(); while (dashes.Count < value) dashes.Add(0); while (dashes.Count > value) dashes.RemoveAt(dashes.Count - 1); } }
        public double DashLengthAt(int i) => dashes[i];
        public void SetDashLengthAt(int i, double v) { AssertWrite(); dashes[i] = v; }
        /// <summary>
        /// The shape and text setters ignore their arguments in this stub, while the library stores
        /// them in the dash entry.
        /// </summary>
        public void SetShapeStyleAt(int i, ObjectId style) { }
        public void SetShapeNumberAt(int i, int n) { }
        public void SetShapeOffsetAt(int i, Vector2d v) { }
        public void SetShapeScaleAt(int i, double s) { }
        public void SetShapeRotationAt(int i, double r) { }
        public void SetShapeIsUcsOrientedAt(int i, bool b) { }
        public void SetTextAt(int i, string s) { }
        protected internal override void CopyDeep(DBObject source) { dashes = new List<double>(dashes); }
    }

    public class TextStyleTableRecord : SymbolTableRecord
    {
        public string FileName { get; set; } = "";
        public string BigFontFileName { get; set; } = "";
        public double TextSize { get; set; }
        public double XScale { get; set; } = 1;
        public double ObliquingAngle { get; set; }
        public Teigha.GraphicsInterface.FontDescriptor Font { get; set; }
    }
}

namespace Teigha.GraphicsInterface
{
    public struct FontDescriptor
    {
        public FontDescriptor(string typeFace, bool bold, bool italic, int characterSet, int pitchAndFamily) { TypeFace = typeFace; Bold = bold; Italic = italic; CharacterSet = characterSet; PitchAndFamily = pitchAndFamily; }
        public string TypeFace { get; }
        public bool Bold { get; }
        public bool Italic { get; }
        public int CharacterSet { get; }
        public int PitchAndFamily { get; }
    }
}
