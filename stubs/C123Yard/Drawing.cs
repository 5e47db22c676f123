// Stand-in for the 123 CAD application: what its objects do in the drawing, done in the CadHost
// drawing (Teigha stand-in): picks through the Editor, symbol and block tables, model objects drawn
// as polylines/texts (redrawn on Update), labels as block references with attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Interop.C123YardXRXLib
{
    public static class C123Drawing
    {
        static readonly Dictionary<object, List<ObjectId>> drawn = new Dictionary<object, List<ObjectId>>();
        public static List<string> LinesMessages = new List<string>();

        static Document Doc => Application.DocumentManager.MdiActiveDocument;
        public static void Message(string s) => Doc?.Editor.WriteMessage("\n" + s);

        public static double[] GetPoint(string prompt)
        {
            var r = Doc.Editor.GetPoint("\n" + prompt + ": ");
            return r.Status == PromptStatus.OK ? new[] { r.Value.X, r.Value.Y, r.Value.Z } : null;
        }
        public static string GetString(string prompt)
        {
            var r = Doc.Editor.GetString("\n" + prompt + ": ");
            return r.Status == PromptStatus.OK ? r.StringResult : null;
        }

        static T Read<T>(Func<Transaction, T> f)
        {
            using (var tr = Doc.Database.TransactionManager.StartTransaction()) { var v = f(tr); tr.Commit(); return v; }
        }
        static IEnumerable<T> Records<T>(Transaction tr, ObjectId table) where T : SymbolTableRecord
            => ((SymbolTable)tr.GetObject(table, OpenMode.ForRead)).Cast<ObjectId>().Select(id => (T)tr.GetObject(id, OpenMode.ForRead));

        public static string[] TableNames(bool layers) => Read(tr => Records<SymbolTableRecord>(tr, layers ? Doc.Database.LayerTableId : Doc.Database.LinetypeTableId).Select(r => r.Name).ToArray());
        public static string[] BlockNames() => Read(tr => Records<BlockTableRecord>(tr, Doc.Database.BlockTableId).Where(b => !b.IsLayout && !b.IsAnonymous).Select(b => b.Name).ToArray());
        public static string[] AttributeTags(string block) => Read(tr =>
        {
            var bt = (BlockTable)tr.GetObject(Doc.Database.BlockTableId, OpenMode.ForRead);
            if (!bt.Has(block)) return new string[0];
            return ((BlockTableRecord)tr.GetObject(bt[block], OpenMode.ForRead)).Cast<ObjectId>().Select(id => tr.GetObject(id, OpenMode.ForRead)).OfType<AttributeDefinition>().Select(a => a.Tag).ToArray();
        });

        /// <summary>Defines a block named after the file (or the given name) when the drawing has none; returns its name.</summary>
        public static string LoadBlock(string pathOrName)
        {
            string name = Path.GetFileNameWithoutExtension(pathOrName);
            Read(tr =>
            {
                var bt = (BlockTable)tr.GetObject(Doc.Database.BlockTableId, OpenMode.ForRead);
                if (bt.Has(name)) return 0;
                bt.UpgradeOpen();
                var r = new BlockTableRecord { Name = name };
                bt.Add(r); tr.AddNewlyCreatedDBObject(r, true);
                return 0;
            });
            return name;
        }

        static IEnumerable<BlockReference> Refs(Transaction tr, string block)
            => ((BlockTableRecord)tr.GetObject(Doc.Database.CurrentSpaceId, OpenMode.ForRead)).Cast<ObjectId>().Select(id => tr.GetObject(id, OpenMode.ForRead)).OfType<BlockReference>()
                .Where(b => b.Name.Equals(block, StringComparison.OrdinalIgnoreCase));
        static string Attr(Transaction tr, BlockReference b, string tag)
            => b.AttributeCollection.Cast<ObjectId>().Select(id => (AttributeReference)tr.GetObject(id, OpenMode.ForRead)).FirstOrDefault(a => a.Tag.Equals(tag, StringComparison.OrdinalIgnoreCase))?.TextString;

        public static List<string> AttributeValues(string block, string attr) => Read(tr => Refs(tr, block).Select(b => Attr(tr, b, attr)).Where(v => v != null).ToList());

        public static string PickAttribute(string block, string attr)
        {
            var r = Doc.Editor.GetEntity("\nSelect block " + block + ": ");
            if (r.Status != PromptStatus.OK) return "";
            return Read(tr => tr.GetObject(r.ObjectId, OpenMode.ForRead) is BlockReference b && b.Name.Equals(block, StringComparison.OrdinalIgnoreCase) ? Attr(tr, b, attr) ?? "" : "");
        }

        static int Compare(string a, string b)
            => double.TryParse(a, NumberStyles.Float, CultureInfo.InvariantCulture, out double x) && double.TryParse(b, NumberStyles.Float, CultureInfo.InvariantCulture, out double y) ? x.CompareTo(y) : string.Compare(a, b, StringComparison.OrdinalIgnoreCase);

        /// <summary>Joins the blocks in the order of their attribute values (inside the range, if given) with lines
        /// (0) or one polyline (otherwise); a new line starts at a gap in whole numbers (breaks) or where the
        /// direction turns by more than the angle.</summary>
        public static int LinesOverBlocks(string block, string attr, short lineObject, string layer, string linetype, bool newAtBreaks, bool newAtAngle, double angleDeg, string from, string to)
        {
            LinesMessages = new List<string>();
            var pts = Read(tr => Refs(tr, block).Select(b => (Value: Attr(tr, b, attr), b.Position)).Where(p => p.Value != null
                && (string.IsNullOrEmpty(from) || Compare(p.Value, from) >= 0) && (string.IsNullOrEmpty(to) || Compare(p.Value, to) <= 0)).ToList());
            pts.Sort((a, b) => Compare(a.Value, b.Value));
            var runs = new List<List<Point3d>>();
            List<Point3d> run = null;
            for (int i = 0; i < pts.Count; i++)
            {
                bool split = run == null;
                if (!split && newAtBreaks && double.TryParse(pts[i].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out double v) && double.TryParse(pts[i - 1].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out double w) && v - w > 1)
                { split = true; LinesMessages.Add("Break between " + pts[i - 1].Value + " and " + pts[i].Value); }
                if (!split && newAtAngle && run.Count >= 2)
                {
                    var d1 = run[run.Count - 1] - run[run.Count - 2]; var d2 = pts[i].Position - run[run.Count - 1];
                    if (d1.GetAngleTo(d2) * 180 / Math.PI > angleDeg) { split = true; LinesMessages.Add("Bend at " + pts[i - 1].Value); run = new List<Point3d> { run[run.Count - 1] }; runs.Add(run); }
                }
                if (split && !(newAtAngle && run != null && run.Count == 1)) { run = new List<Point3d>(); runs.Add(run); }
                run.Add(pts[i].Position);
            }
            int n = 0;
            Read(tr =>
            {
                var ms = (BlockTableRecord)tr.GetObject(Doc.Database.CurrentSpaceId, OpenMode.ForWrite);
                foreach (var r in runs.Where(r => r.Count > 1))
                {
                    var ents = new List<Entity>();
                    if (lineObject == 0) for (int i = 1; i < r.Count; i++) ents.Add(new Line(r[i - 1], r[i]));
                    else { var pl = new Polyline(); for (int i = 0; i < r.Count; i++) pl.AddVertexAt(i, new Point2d(r[i].X, r[i].Y), 0, 0, 0); ents.Add(pl); }
                    foreach (var e in ents) { if (layer != "") e.Layer = layer; if (linetype != "") e.Linetype = linetype; ms.AppendEntity(e); tr.AddNewlyCreatedDBObject(e, true); n++; }
                }
                return 0;
            });
            LinesMessages.Add(pts.Count + " blocks, " + n + " lines");
            return n;
        }

        public static List<double[]> PickPolylinePoints(string prompt)
        {
            var r = Doc.Editor.GetEntity("\n" + prompt + ": ");
            if (r.Status != PromptStatus.OK) return null;
            return Read(tr => PointsOf(tr.GetObject(r.ObjectId, OpenMode.ForRead)));
        }
        static List<double[]> PointsOf(DBObject o)
        {
            if (o is Polyline pl) return Enumerable.Range(0, pl.NumberOfVertices).Select(i => pl.GetPoint3dAt(i)).Select(p => new[] { p.X, p.Y, p.Z }).ToList();
            if (o is Polyline3d p3) return p3.Cast<ObjectId>().Select(id => ((PolylineVertex3d)id.GetObject(OpenMode.ForRead)).Position).Select(p => new[] { p.X, p.Y, p.Z }).ToList();
            if (o is Line l) return new List<double[]> { new[] { l.StartPoint.X, l.StartPoint.Y, l.StartPoint.Z }, new[] { l.EndPoint.X, l.EndPoint.Y, l.EndPoint.Z } };
            return null;
        }

        public static bool HasEntity(object model) => drawn.ContainsKey(model) && drawn[model].Any(id => id.IsValid && !id.IsErased);
        public static List<double[]> PointsOf(object model) => HasEntity(model) ? Read(tr => PointsOf(tr.GetObject(drawn[model].First(id => !id.IsErased), OpenMode.ForRead))) : null;

        public static void Erase(object model)
        {
            if (!drawn.TryGetValue(model, out var ids) || Doc == null) return;
            Read(tr => { foreach (var id in ids.Where(i => i.IsValid && !i.IsErased)) tr.GetObject(id, OpenMode.ForWrite).Erase(); return 0; });
            drawn.Remove(model);
        }

        /// <summary>Replaces what was drawn for a model object by the given entities.</summary>
        static void Draw(object model, IEnumerable<Entity> ents)
        {
            if (Doc == null) return;
            Erase(model);
            drawn[model] = Read(tr =>
            {
                var ms = (BlockTableRecord)tr.GetObject(Doc.Database.CurrentSpaceId, OpenMode.ForWrite);
                return ents.Select(e => { var id = ms.AppendEntity(e); tr.AddNewlyCreatedDBObject(e, true); return id; }).ToList();
            });
        }
        static Polyline Pl(IEnumerable<double[]> pts, bool closed = false)
        {
            var pl = new Polyline(); int i = 0;
            foreach (var p in pts) pl.AddVertexAt(i++, new Point2d(p[0], p[1]), 0, 0, 0);
            pl.Closed = closed;
            return pl;
        }

        /// <summary>The axis line; with Draw2dEdge its edges at the road width left and right (sampled at the axis
        /// vertices and the width stations).</summary>
        public static void DrawAxis(C123Axis a)
        {
            var ents = new List<Entity> { Pl(a.Points) };
            if (a.Draw2dEdge != 0 && a.Points.Count > 1)
            {
                var stas = a.Widths.SelectMany(w => w).Select(v => v.Station).Concat(new[] { a.StartStation, a.EndStation })
                    .Concat(Enumerable.Range(1, a.Points.Count - 2).Select(i => a.StationOf(a.Points[i][0], a.Points[i][1], out _)))
                    .Where(s => s >= a.StartStation && s <= a.EndStation).Distinct().OrderBy(s => s).ToList();
                for (int side = 0; side < 2; side++)
                    ents.Add(Pl(stas.Select(s =>
                    {
                        var p = a.At(s); var q = a.At(Math.Min(s + 0.001, a.EndStation)); var o = a.At(Math.Max(s - 0.001, a.StartStation));
                        double dx = q[0] - o[0], dy = q[1] - o[1], l = Math.Sqrt(dx * dx + dy * dy), w = a.WidthAt(side, s) * (side == 0 ? 1 : -1);
                        return new[] { p[0] - dy / l * w, p[1] + dx / l * w };
                    })));
            }
            Draw(a, ents);
        }
        public static void EraseAxis(C123Axis a) => Erase(a);

        public static void DrawAreaProof(C123AreaProofData p)
        {
            var ents = new List<Entity> { Pl(p.Vertices, p.Closed != 0) };
            var inv = CultureInfo.InvariantCulture;
            double y = p.OriginY;
            if (p.DrawDescription != 0) ents.Add(new DBText { Position = new Point3d(p.OriginX, y -= 2.5, 0), Height = 2, TextString = p.Description });
            if (p.DrawAreaValue != 0) ents.Add(new DBText { Position = new Point3d(p.OriginX, y -= 2.5, 0), Height = 2, TextString = p.AreaValuePrefix + p.Area.ToString("F" + p.AreaValueDecimals, inv) + p.AreaValueSuffix });
            if (p.DrawPerimeterValue != 0) ents.Add(new DBText { Position = new Point3d(p.OriginX, y -= 2.5, 0), Height = 2, TextString = p.PerimeterValuePrefix + p.Perimeter.ToString("F" + p.PerimeterValueDecimals, inv) + p.PerimeterValueSuffix });
            Draw(p, ents);
        }

        /// <summary>Terrain lines of a section in section coordinates (station, height scaled by the height factor).</summary>
        public static void DrawSection(C123Section s)
            => Draw(s, s.Terrains.Where(t => t.Vertices.Count > 1).Select(t => (Entity)Pl(t.Vertices.Select(v => new[] { v.dStation, (v.dZ - s.RefHeight) * s.HeightFactor }))).ToList());

        /// <summary>Inserts a block reference with its attributes set from the values by tag.</summary>
        public static void InsertBlock(string block, double[] at, double rotation, Dictionary<string, string> values)
        {
            LoadBlock(block);
            Read(tr =>
            {
                var bt = (BlockTable)tr.GetObject(Doc.Database.BlockTableId, OpenMode.ForRead);
                var def = (BlockTableRecord)tr.GetObject(bt[block], OpenMode.ForRead);
                var ms = (BlockTableRecord)tr.GetObject(Doc.Database.CurrentSpaceId, OpenMode.ForWrite);
                var br = new BlockReference(new Point3d(at[0], at[1], at[2]), def.ObjectId) { Rotation = rotation };
                ms.AppendEntity(br); tr.AddNewlyCreatedDBObject(br, true);
                var tags = def.Cast<ObjectId>().Select(id => tr.GetObject(id, OpenMode.ForRead)).OfType<AttributeDefinition>().ToList();
                foreach (var tag in tags.Select(t => t.Tag).Concat(values.Keys.Where(k => !tags.Any(t => t.Tag.Equals(k, StringComparison.OrdinalIgnoreCase)))))
                {
                    var ad = tags.FirstOrDefault(t => t.Tag == tag);
                    var ar = new AttributeReference(br.Position, values.TryGetValue(tag, out var v) ? v : ad?.TextString ?? "", tag, Doc.Database.Textstyle);
                    if (ad != null) ar.SetAttributeFromBlock(ad, br.BlockTransform);
                    if (values.TryGetValue(tag, out v)) ar.TextString = v;
                    br.AttributeCollection.AppendAttribute(ar); tr.AddNewlyCreatedDBObject(ar, true);
                }
                return 0;
            });
        }
    }
}
