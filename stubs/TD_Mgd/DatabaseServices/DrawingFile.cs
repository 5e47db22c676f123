// Stand-in for the BricsCAD .NET API (TD_Mgd): the stand-in's own plain-text drawing format, used where
// the code reads or writes .dwg files. One line per item, fields separated by tabs:
//   CADHOST-DRAWING 1
//   INSBASE  x,y,z
//   LAYER    name  color
//   BLOCK    name  x,y,z        (entities up to ENDBLK belong to the block)
//   ENDBLK
//   <entity> layer color  fields...   where <entity> is one of
//   LINE p1 p2 | CIRCLE c r | ARC c r startAngle endAngle | POINT p | TEXT p height rotation text
//   MTEXT p height rotation contents | ATTDEF p height tag prompt default invisible
//   LWPOLYLINE closed elevation x,y,bulge;...  | 3DPOLY closed x,y,z;...  | INSERT name p rotation scale
//   HANDLE   h                  (the handle the entity above had; references to it are mapped on reading)
//   DICT     owner path         (a dictionary: owner is NOD or the handle of an entity with an extension
//   XREC     owner path values  dictionary, path the keys from there joined by '|'; an Xrecord's values
//                               are code:type:value joined by US characters, type s/i/h/l/d/b/p/o/H,
//                               texts escaped as in URIs)
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Teigha.Colors;
using Teigha.Geometry;

namespace Teigha.DatabaseServices
{
    internal static class DrawingFile
    {
        const string Magic = "CADHOST-DRAWING 1";
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        static string N(double d) => d.ToString("R", Inv);
        static string P(Point3d p) => N(p.X) + "," + N(p.Y) + "," + N(p.Z);
        static double D(string s) => double.Parse(s, Inv);
        static Point3d Pt(string s) { var a = s.Split(',').Select(D).ToArray(); return new Point3d(a[0], a[1], a.Length > 2 ? a[2] : 0); }

        internal static void Write(Database db, string path)
        {
            var w = new List<string> { Magic, "INSBASE\t" + P(db.Insbase) };
            foreach (var id in (LayerTable)db.Lookup(db.LayerTableId.H))
            {
                var l = (LayerTableRecord)db.Lookup(id.H);
                w.Add("LAYER\t" + l.Name + "\t" + l.Color.Save());
            }
            var bt = (BlockTable)db.Lookup(db.BlockTableId.H);
            foreach (var id in bt)
            {
                var b = (BlockTableRecord)db.Lookup(id.H);
                if (b.IsLayout) continue;
                w.Add("BLOCK\t" + b.Name + "\t" + P(b.Origin));
                foreach (var e in b) w.AddRange(Line(db.Lookup(e.H) as Entity));
                w.Add("ENDBLK");
            }
            foreach (var e in (BlockTableRecord)db.Lookup(bt[BlockTableRecord.ModelSpace].H)) w.AddRange(Line(db.Lookup(e.H) as Entity));
            Dicts(db, "NOD", (DBDictionary)db.Lookup(db.NamedObjectsDictionaryId.H), "", w);
            foreach (var o in db.AllObjects.OfType<Entity>().Where(x => !x.IsErased && !x.ExtensionDictionary.IsNull))
                Dicts(db, o.Handle.ToString(), (DBDictionary)db.Lookup(o.ExtensionDictionary.H), "", w);
            var dir = Path.GetDirectoryName(Path.GetFullPath(path));
            Directory.CreateDirectory(dir);
            File.WriteAllLines(path, w);
        }

        static IEnumerable<string> Line(Entity e)
        {
            string head(string t) => t + "\t" + e.Layer + "\t" + e.Color.Save() + "\t";
            switch (e)
            {
                case Line l: yield return head("LINE") + P(l.StartPoint) + "\t" + P(l.EndPoint); break;
                case Circle c: yield return head("CIRCLE") + P(c.Center) + "\t" + N(c.Radius); break;
                case Arc a: yield return head("ARC") + P(a.Center) + "\t" + N(a.Radius) + "\t" + N(a.StartAngle) + "\t" + N(a.EndAngle); break;
                case DBPoint p: yield return head("POINT") + P(p.Position); break;
                case AttributeDefinition d: yield return head("ATTDEF") + P(d.Position) + "\t" + N(d.Height) + "\t" + d.Tag + "\t" + d.Prompt + "\t" + d.TextString + "\t" + d.Invisible; break;
                // Attribute references are never saved, so a block reference's attribute values
                // are lost on a round trip, where the library keeps them in the DWG file.
                case AttributeReference _: break;
                case DBText t: yield return head("TEXT") + P(t.Position) + "\t" + N(t.Height) + "\t" + N(t.Rotation) + "\t" + t.TextString; break;
                case MText m: yield return head("MTEXT") + P(m.Location) + "\t" + N(m.TextHeight) + "\t" + N(m.Rotation) + "\t" + m.Contents; break;
                case Polyline pl:
                    yield return head("LWPOLYLINE") + pl.Closed + "\t" + N(pl.Elevation) + "\t" + string.Join(";", Enumerable.Range(0, pl.NumberOfVertices).Select(i => N(pl.GetPoint2dAt(i).X) + "," + N(pl.GetPoint2dAt(i).Y) + "," + N(pl.GetBulgeAt(i))));
                    break;
                case Polyline3d p3: yield return head("3DPOLY") + p3.Closed + "\t" + string.Join(";", p3.Live.Select(v => P(v.Position))); break;
                // Only the X scale is written and read back as a uniform scale, so a non-uniform
                // scale does not survive a round trip, unlike in the library.
                case BlockReference br: yield return head("INSERT") + br.Name + "\t" + P(br.Position) + "\t" + N(br.Rotation) + "\t" + N(br.ScaleFactors.X); break;
                case null: yield break;
                // Any other entity type is left out of the file with only a console note, where
                // the library saves every entity.
                default: Console.Error.WriteLine("drawing file: " + e.GetType().Name + " is not written"); yield break;
            }
            if (!(e is AttributeReference)) yield return "HANDLE\t" + e.Handle;
        }

        const char US = '\u001f';
        static void Dicts(Database db, string owner, DBDictionary d, string path, List<string> w)
        {
            foreach (var en in d)
            {
                var o = db.Lookup(en.Value.H); var p = path.Length == 0 ? en.Key : path + "|" + en.Key;
                if (o is DBDictionary sub) { w.Add("DICT\t" + owner + "\t" + p); Dicts(db, owner, sub, p, w); }
                else if (o is Xrecord x) w.Add("XREC\t" + owner + "\t" + p + "\t" + string.Join(US.ToString(), (x.Data?.AsArray() ?? new TypedValue[0]).Select(Value)));
            }
        }
        static string Value(TypedValue v)
        {
            string t; string s;
            switch (v.Value)
            {
                case string x: t = "s"; s = Uri.EscapeDataString(x); break;
                case int x: t = "i"; s = x.ToString(Inv); break;
                case short x: t = "h"; s = x.ToString(Inv); break;
                case long x: t = "l"; s = x.ToString(Inv); break;
                case double x: t = "d"; s = N(x); break;
                case bool x: t = "b"; s = x.ToString(); break;
                case Point3d x: t = "p"; s = P(x); break;
                case ObjectId x: t = "o"; s = x.IsNull ? "0" : x.Handle.ToString(); break;
                case Handle x: t = "H"; s = x.ToString(); break;
                default: t = "s"; s = Uri.EscapeDataString(v.Value?.ToString() ?? ""); break;
            }
            return v.TypeCode + ":" + t + ":" + s;
        }

        internal static void Read(Database db, string path)
        {
            var lines = File.ReadAllLines(path);
            // A binary .dwg file fails here with BadDwgFile, while the library's reader opens DWG
            // files.
            if (lines.Length == 0 || lines[0].Trim() != Magic) throw new Teigha.Runtime.Exception(Teigha.Runtime.ErrorStatus.BadDwgFile, path + " is not a drawing of the CAD stand-in");
            var bt = (BlockTable)db.Lookup(db.BlockTableId.H);
            var lt = (LayerTable)db.Lookup(db.LayerTableId.H);
            var ms = (BlockTableRecord)db.Lookup(bt[BlockTableRecord.ModelSpace].H);
            var target = ms;
            var map = new Dictionary<string, ObjectId>(); Entity last = null; var dicts = new List<string[]>();
            foreach (var raw in lines.Skip(1))
            {
                if (raw.Trim().Length == 0) continue;
                var f = raw.Split('\t');
                switch (f[0])
                {
                    case "HANDLE": if (last != null) map[f[1]] = last.ObjectId; continue;
                    case "DICT": case "XREC": dicts.Add(f); continue;
                    case "INSBASE": db.Insbase = Pt(f[1]); continue;
                    case "LAYER": if (!lt.Has(f[1])) lt.AddRecord(new LayerTableRecord { Name = f[1], Color = Color.Load(f[2]) }); continue;
                    case "BLOCK": target = new BlockTableRecord { Name = f[1], Origin = Pt(f[2]) }; bt.AddRecord(target); continue;
                    case "ENDBLK": target = ms; continue;
                }
                Entity e;
                switch (f[0])
                {
                    case "LINE": e = new Line(Pt(f[3]), Pt(f[4])); break;
                    case "CIRCLE": e = new Circle(Pt(f[3]), Vector3d.ZAxis, D(f[4])); break;
                    case "ARC": e = new Arc(Pt(f[3]), D(f[4]), D(f[5]), D(f[6])); break;
                    case "POINT": e = new DBPoint(Pt(f[3])); break;
                    case "TEXT": e = new DBText { Position = Pt(f[3]), Height = D(f[4]), Rotation = D(f[5]), TextString = f[6] }; break;
                    case "MTEXT": e = new MText { Location = Pt(f[3]), TextHeight = D(f[4]), Rotation = D(f[5]), Contents = f[6] }; break;
                    case "ATTDEF": e = new AttributeDefinition { Position = Pt(f[3]), Height = D(f[4]), Tag = f[5], Prompt = f[6], TextString = f[7], Invisible = bool.Parse(f[8]) }; break;
                    case "LWPOLYLINE":
                        var pl = new Polyline { Closed = bool.Parse(f[3]), Elevation = D(f[4]) };
                        foreach (var v in f[5].Split(';').Where(x => x.Length > 0)) { var a = v.Split(',').Select(D).ToArray(); pl.AddVertexAt(pl.NumberOfVertices, new Point2d(a[0], a[1]), a[2], 0, 0); }
                        e = pl; break;
                    case "3DPOLY":
                        e = new Polyline3d(Poly3dType.SimplePoly, new Point3dCollection(f[4].Split(';').Where(x => x.Length > 0).Select(Pt).ToArray()), bool.Parse(f[3])); break;
                    case "INSERT":
                        e = new BlockReference(Pt(f[4]), bt[f[3]]) { Rotation = D(f[5]), ScaleFactors = new Scale3d(D(f[6])) }; break;
                    default: throw new Teigha.Runtime.Exception(Teigha.Runtime.ErrorStatus.BadDwgFile, "unknown item " + f[0] + " in " + path);
                }
                if (!lt.Has(f[1])) lt.AddRecord(new LayerTableRecord { Name = f[1] });
                e.Layer = f[1]; e.Color = Color.Load(f[2]);
                target.AppendEntity(e);
                last = e;
            }
            foreach (var f in dicts)
            {
                DBDictionary d;
                if (f[1] == "NOD") d = (DBDictionary)db.Lookup(db.NamedObjectsDictionaryId.H);
                else
                {
                    if (!map.TryGetValue(f[1], out var owner)) continue;
                    var ent = (Entity)db.Lookup(owner.H);
                    if (ent.ExtensionDictionary.IsNull) ent.CreateExtensionDictionary();
                    d = (DBDictionary)db.Lookup(ent.ExtensionDictionary.H);
                }
                var keys = f[2].Split('|');
                foreach (var k in keys.Take(keys.Length - 1)) d = (DBDictionary)db.Lookup(d.GetAt(k).H);
                var key = keys[keys.Length - 1];
                if (f[0] == "DICT") { if (!d.Contains(key)) d.SetAt(key, new DBDictionary()); continue; }
                var values = f.Length < 4 || f[3].Length == 0 ? new TypedValue[0] : f[3].Split(US).Select(v =>
                {
                    var p = v.Split(new[] { ':' }, 3); int code = int.Parse(p[0], Inv); var x = p[2];
                    switch (p[1])
                    {
                        case "i": return new TypedValue(code, int.Parse(x, Inv));
                        case "h": return new TypedValue(code, short.Parse(x, Inv));
                        case "l": return new TypedValue(code, long.Parse(x, Inv));
                        case "d": return new TypedValue(code, D(x));
                        case "b": return new TypedValue(code, bool.Parse(x));
                        case "p": return new TypedValue(code, Pt(x));
                        case "o": return new TypedValue(code, map.TryGetValue(x, out var id) ? id : ObjectId.Null);
                        case "H": return new TypedValue(code, map.TryGetValue(x, out var hid) ? hid.Handle : new Handle(0));
                        default: return new TypedValue(code, Uri.UnescapeDataString(x));
                    }
                }).ToArray();
                d.SetAt(key, new Xrecord { Data = new ResultBuffer(values) });
            }
            foreach (var o in db.AllObjects) if (o.Owners.Count == 0) o.Close();
        }
    }
}
