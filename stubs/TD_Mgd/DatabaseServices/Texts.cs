// Stand-in for the BricsCAD .NET API (TD_Mgd, Teigha.DatabaseServices): points, texts, attributes and
// block references. Text extents are estimated from the character count and height (no fonts).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Teigha.Geometry;
using Teigha.Runtime;

namespace Teigha.DatabaseServices
{
    public class DBPoint : Entity
    {
        Point3d position;
        public DBPoint() { }
        public DBPoint(Point3d position) { this.position = position; }
        public Point3d Position { get => position; set { AssertWrite(); position = value; } }
        public double Thickness { get => thickness; set { AssertWrite(); thickness = value; } }
        double thickness;
        protected internal override void Transform(Matrix3d m) => position = position.TransformBy(m);
        protected internal override IEnumerable<Point3d> ExtentPoints() => new[] { position };
        public override string Describe() => $"POINT at {position}";
    }

    public enum TextHorizontalMode { TextLeft = 0, TextCenter = 1, TextRight = 2, TextAlign = 3, TextMid = 4, TextFit = 5 }
    public enum TextVerticalMode { TextBase = 0, TextBottom = 1, TextVerticalMid = 2, TextTop = 3 }
    public enum AttachmentPoint { TopLeft = 1, TopCenter = 2, TopRight = 3, MiddleLeft = 4, MiddleCenter = 5, MiddleRight = 6, BottomLeft = 7, BottomCenter = 8, BottomRight = 9, BaseLeft = 10, BaseCenter = 11, BaseRight = 12 }

    public class DBText : Entity
    {
        Point3d position, alignment; double height = 2.5, rotation, widthFactor = 1; string text = "";
        TextHorizontalMode hmode; TextVerticalMode vmode; ObjectId style;
        public Point3d Position { get => position; set { AssertWrite(); position = value; } }
        public Point3d AlignmentPoint { get => alignment; set { AssertWrite(); alignment = value; } }
        public double Height { get => height; set { AssertWrite(); height = value; } }
        public double Rotation { get => rotation; set { AssertWrite(); rotation = value; } }
        public double WidthFactor { get => widthFactor; set { AssertWrite(); widthFactor = value; } }
        public double Oblique { get; set; }
        public string TextString { get => text; set { AssertWrite(); text = value ?? ""; } }
        public TextHorizontalMode HorizontalMode { get => hmode; set { AssertWrite(); hmode = value; } }
        public TextVerticalMode VerticalMode { get => vmode; set { AssertWrite(); vmode = value; } }
        public AttachmentPoint Justify { get; set; }
        public ObjectId TextStyleId { get => style; set { AssertWrite(); style = value; } }
        public string TextStyleName => Db != null && !style.IsNull ? ((TextStyleTableRecord)Db.Lookup(style.H)).Name : "Standard";
        public Vector3d Normal { get; set; } = Vector3d.ZAxis;
        public double Thickness { get; set; }
        public bool IsMirroredInX { get; set; }
        public bool IsMirroredInY { get; set; }
        /// <summary>
        /// Does nothing in this stub; the real API recomputes the position from the alignment point
        /// and justification.
        /// </summary>
        public void AdjustAlignment(Database db) { }
        protected internal override void Transform(Matrix3d m)
        {
            var dir = new Vector3d(Math.Cos(rotation), Math.Sin(rotation), 0).TransformBy(m);
            var up = new Vector3d(-Math.Sin(rotation), Math.Cos(rotation), 0).TransformBy(m);
            position = position.TransformBy(m); alignment = alignment.TransformBy(m);
            rotation = Math.Atan2(dir.Y, dir.X); height *= up.Length;
        }
        /// <summary>Corners of the text box, estimated at 0.8 × height per character.</summary>
        protected internal override IEnumerable<Point3d> ExtentPoints()
        {
            var w = Math.Max(1, text.Length) * height * 0.8 * widthFactor;
            var u = new Vector3d(Math.Cos(rotation), Math.Sin(rotation), 0); var v = new Vector3d(-Math.Sin(rotation), Math.Cos(rotation), 0);
            return new[] { position, position.Add(u * w), position.Add(u * w).Add(v * height), position.Add(v * height) };
        }
        public override string Describe() => $"{DxfNames.Of(GetType())} \"{text}\" at {position}, height {height:0.####}" + (rotation != 0 ? $", rotation {rotation * 180 / Math.PI:0.##}°" : "");
    }

    public class AttributeDefinition : DBText
    {
        string tag = "", prompt = "";
        public string Tag { get => tag; set { AssertWrite(); tag = value; } }
        public string Prompt { get => prompt; set { AssertWrite(); prompt = value; } }
        public bool Invisible { get; set; }
        public bool Constant { get; set; }
        public bool Preset { get; set; }
        public bool Verifiable { get; set; }
        public bool LockPositionInBlock { get; set; }
        public bool IsMTextAttributeDefinition => false;
        public override string Describe() => $"ATTDEF tag {tag}, default \"{TextString}\" at {Position}, height {Height:0.####}";
    }

    public class AttributeReference : DBText
    {
        string tag = ""; bool invisible;
        public AttributeReference() { }
        public AttributeReference(Point3d position, string text, string tag, ObjectId style) { Position = position; TextString = text; this.tag = tag; TextStyleId = style; }
        public string Tag { get => tag; set { AssertWrite(); tag = value; } }
        public bool Invisible { get => invisible; set { AssertWrite(); invisible = value; } }
        public bool IsConstant => false;
        public bool LockPositionInBlock { get; set; }
        /// <summary>Copies tag, text, height, style and layer of the definition, placed by the block transform.</summary>
        public void SetAttributeFromBlock(AttributeDefinition def, Matrix3d blockTransform)
        {
            AssertWrite();
            tag = def.Tag; TextString = def.TextString; Height = def.Height; Rotation = def.Rotation; WidthFactor = def.WidthFactor;
            HorizontalMode = def.HorizontalMode; VerticalMode = def.VerticalMode; TextStyleId = def.TextStyleId; invisible = def.Invisible;
            Position = def.Position; AlignmentPoint = def.AlignmentPoint; Color = def.Color;
            if (Db == null || Db.Lookup(Db.LayerTableId.H) is LayerTable lt && lt.Has(def.Layer)) Layer = def.Layer;
            Transform(blockTransform);
        }
        /// <summary>
        /// Does nothing in this stub; the real API updates the attribute from its definition
        /// through the block transform.
        /// </summary>
        public void SetAttributeFromBlock(Matrix3d blockTransform) { }
        public override string Describe() => $"ATTRIB {tag} = \"{TextString}\" at {Position}";
    }

    public class MText : Entity
    {
        public const string LineBreak = "\\P";
        public const string ParagraphBreak = "\\P";
        Point3d location; double height = 2.5, width, rotation; string contents = ""; AttachmentPoint attachment = AttachmentPoint.TopLeft;
        public Point3d Location { get => location; set { AssertWrite(); location = value; } }
        public double TextHeight { get => height; set { AssertWrite(); height = value; } }
        /// <summary>
        /// The setter ignores the value in this stub, unlike the real API, which stores the defined
        /// height.
        /// </summary>
        public double Height { get => ActualHeight; set { } }
        public double Width { get => width; set { AssertWrite(); width = value; } }
        public double Rotation { get => rotation; set { AssertWrite(); rotation = value; } }
        public string Contents { get => contents; set { AssertWrite(); contents = value ?? ""; } }
        /// <summary>The contents without format codes (paragraph breaks become new lines).</summary>
        public string Text => contents.Replace(LineBreak, "\n").Replace("\\p", "\n");
        public AttachmentPoint Attachment { get => attachment; set { AssertWrite(); attachment = value; } }
        public ObjectId TextStyleId { get; set; }
        public Vector3d Normal { get; set; } = Vector3d.ZAxis;
        public Vector3d Direction { get => new Vector3d(Math.Cos(rotation), Math.Sin(rotation), 0); set { AssertWrite(); rotation = Math.Atan2(value.Y, value.X); } }
        public bool BackgroundFill { get; set; }
        public bool ShowBorders { get; set; }
        public bool UseBackgroundColor { get; set; }
        public Teigha.Colors.Color BackgroundFillColor { get; set; }
        public double BackgroundScaleFactor { get; set; } = 1.5;
        public double LineSpacingFactor { get; set; } = 1;
        string[] Lines => Text.Split('\n');
        public double ActualWidth => Lines.Max(l => l.Length) * height * 0.8;
        public double ActualHeight => height * (Lines.Length * 1.667 - 0.667);
        protected internal override void Transform(Matrix3d m)
        {
            var dir = Direction.TransformBy(m); var up = new Vector3d(-Math.Sin(rotation), Math.Cos(rotation), 0).TransformBy(m);
            location = location.TransformBy(m); rotation = Math.Atan2(dir.Y, dir.X); height *= up.Length; width *= dir.Length;
        }
        protected internal override IEnumerable<Point3d> ExtentPoints()
        {
            double w = ActualWidth, h = ActualHeight; var col = ((int)attachment - 1) % 3; var row = ((int)attachment - 1) / 3;
            var u = Direction; var v = new Vector3d(-Math.Sin(rotation), Math.Cos(rotation), 0);
            var tl = location.Add(u * (-w * col / 2.0)).Add(v * (row == 0 ? 0 : row == 1 ? h / 2 : h));
            return new[] { tl, tl.Add(u * w), tl.Add(u * w).Add(v * -h), tl.Add(v * -h) };
        }
        public override void Explode(DBObjectCollection set)
        {
            var ls = Lines;
            for (int i = 0; i < ls.Length; i++) set.Add(new DBText { Position = location.Add(new Vector3d(0, -(i + 1) * height * 1.667 + 0.667 * height, 0)), Height = height, TextString = ls[i], Rotation = rotation });
        }
        public override string Describe() => $"MTEXT \"{contents}\" at {location}, height {height:0.####}" + (rotation != 0 ? $", rotation {rotation * 180 / Math.PI:0.##}°" : "");
    }

    public class AttributeCollection : IEnumerable<ObjectId>
    {
        readonly BlockReference owner;
        internal AttributeCollection(BlockReference owner) { this.owner = owner; }
        IEnumerable<ObjectId> Live => owner.Attributes.Where(i => !i.IsErased);
        public int Count => Live.Count();
        public ObjectId this[int i] => Live.ElementAt(i);
        public ObjectId AppendAttribute(AttributeReference a)
        {
            if (owner.Database == null) throw new Teigha.Runtime.Exception(ErrorStatus.NotInDatabase, "append the block reference to a block first");
            owner.AssertWrite();
            var id = owner.Database.AddOwned(a, owner.ObjectId);
            owner.Attributes.Add(id);
            return id;
        }
        public IEnumerator<ObjectId> GetEnumerator() => Live.ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class BlockReference : Entity
    {
        Point3d position; double rotation; Scale3d scale = new Scale3d(1); ObjectId btr; Vector3d normal = Vector3d.ZAxis;
        internal List<ObjectId> Attributes = new List<ObjectId>();
        public BlockReference() { }
        public BlockReference(Point3d position, ObjectId blockTableRecord) { this.position = position; btr = blockTableRecord; }
        public Point3d Position { get => position; set { AssertWrite(); position = value; } }
        public double Rotation { get => rotation; set { AssertWrite(); rotation = value; } }
        public Scale3d ScaleFactors { get => scale; set { AssertWrite(); scale = value; } }
        public Vector3d Normal { get => normal; set { AssertWrite(); normal = value; } }
        public ObjectId BlockTableRecord { get => btr; set { AssertWrite(); btr = value; } }
        /// <summary>
        /// Always the block this reference inserts in this stub; the real API gives the dynamic
        /// block definition behind an anonymous block.
        /// </summary>
        public ObjectId DynamicBlockTableRecord => btr;
        public bool IsDynamicBlock => false;
        public string Name => btr.IsNull ? "" : ((BlockTableRecord)btr.Db.Lookup(btr.H)).Name;
        public AttributeCollection AttributeCollection => new AttributeCollection(this);
        public Matrix3d BlockTransform
        {
            get
            {
                var origin = btr.IsNull ? new Point3d() : ((BlockTableRecord)btr.Db.Lookup(btr.H)).Origin;
                var s = new Matrix3d(new double[] { scale.X, 0, 0, 0, 0, scale.Y, 0, 0, 0, 0, scale.Z, 0, 0, 0, 0, 1 }, true);
                return Matrix3d.Displacement(position.GetAsVector()) * Matrix3d.Rotation(rotation, Vector3d.ZAxis, Point3d.Origin) * s * Matrix3d.Displacement(origin.GetAsVector().Negate());
            }
        }
        protected internal override void Transform(Matrix3d m)
        {
            var dir = new Vector3d(Math.Cos(rotation), Math.Sin(rotation), 0).TransformBy(m);
            var f = dir.Length;
            position = position.TransformBy(m); rotation = Math.Atan2(dir.Y, dir.X); if (rotation < 0) rotation += 2 * Math.PI;
            scale = new Scale3d(scale.X * f, scale.Y * f, scale.Z * f);
            foreach (var id in Attributes) if (id.Db?.Lookup(id.H) is AttributeReference a && !a.IsErased) { a.UpgradeOpen(); a.Transform(m); }
        }
        protected internal override void OnErased(bool erasing) { foreach (var id in Attributes) if (id.Db?.Lookup(id.H) is AttributeReference a && a.IsErased != erasing) { a.UpgradeOpen(); a.Erase(erasing); } }
        protected internal override IEnumerable<Point3d> ExtentPoints()
        {
            var pts = new List<Point3d>();
            if (!btr.IsNull)
                foreach (var id in (BlockTableRecord)btr.Db.Lookup(btr.H))
                {
                    var e = (Entity)btr.Db.Lookup(id.H);
                    if (e is AttributeDefinition) continue;
                    pts.AddRange(e.ExtentPoints().Select(p => p.TransformBy(BlockTransform)));
                }
            if (pts.Count == 0) pts.Add(position);
            return pts;
        }
        /// <summary>Copies of the block's entities placed by the block transform (attribute definitions left out).</summary>
        public override void Explode(DBObjectCollection set)
        {
            foreach (var id in (BlockTableRecord)btr.Db.Lookup(btr.H))
            {
                var e = (Entity)btr.Db.Lookup(id.H);
                if (e is AttributeDefinition) continue;
                set.Add(e.GetTransformedCopy(BlockTransform));
            }
        }
        protected internal override void CopyDeep(DBObject source) { Attributes = new List<ObjectId>(); }
        public override string Describe()
        {
            var atts = Attributes.Where(i => !i.IsErased).Select(i => (AttributeReference)i.Db.Lookup(i.H)).Select(a => a.Tag + "=" + a.TextString);
            return $"INSERT {Name} at {position}, rotation {rotation * 180 / Math.PI:0.##}°, scale {scale.X:0.####}" + (Attributes.Count > 0 ? ", attributes " + string.Join(" ", atts) : "");
        }
    }
}
