// Stand-in for the 123 CAD application: coclasses of area proofs, cross-section multi insert, axis
// labels, polyline segment labels (see Coclasses.cs).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Interop.C123YardXRXLib
{
    public class Co123AreaProofClass : I123AreaProof
    {
        C123AreaProofData P => C123Yard.CurrentAreaProof >= 0 ? C123Yard.AreaProofs[C123Yard.CurrentAreaProof] : throw new InvalidOperationException("No active area proof");
        public void SetActive(short iIndex) { if (C123Yard.AreaProofs[iIndex] == null) throw new ArgumentException(); C123Yard.CurrentAreaProof = iIndex; }
        public string Description { get => P.Description; set => P.Description = value; }
        public void Update() => C123Drawing.DrawAreaProof(P);
        public void Erase() => C123Drawing.Erase(P);
        public void ZoomExtents() { }
        public double AreaValue => P.Area;
        public double PerimeterValue => P.Perimeter;
        public short AreaValueDecimals { get => P.AreaValueDecimals; set => P.AreaValueDecimals = value; }
        public short PerimeterValueDecimals { get => P.PerimeterValueDecimals; set => P.PerimeterValueDecimals = value; }
        public short VertexDecimals { get => P.VertexDecimals; set => P.VertexDecimals = value; }
        public string AreaValuePrefix { get => P.AreaValuePrefix; set => P.AreaValuePrefix = value; }
        public string AreaValueSuffix { get => P.AreaValueSuffix; set => P.AreaValueSuffix = value; }
        public string PerimeterValuePrefix { get => P.PerimeterValuePrefix; set => P.PerimeterValuePrefix = value; }
        public string PerimeterValueSuffix { get => P.PerimeterValueSuffix; set => P.PerimeterValueSuffix = value; }
        public short Closed { get => P.Closed; set => P.Closed = value; }
        public short DrawDescription { get => P.DrawDescription; set => P.DrawDescription = value; }
        public short DrawAreaValue { get => P.DrawAreaValue; set => P.DrawAreaValue = value; }
        public short DrawPerimeterValue { get => P.DrawPerimeterValue; set => P.DrawPerimeterValue = value; }
        public short DrawCenterOfGravity { get => P.DrawCenterOfGravity; set => P.DrawCenterOfGravity = value; }
        public short DrawOrigin { get => P.DrawOrigin; set => P.DrawOrigin = value; }
        public short DrawFrame { get => P.DrawFrame; set => P.DrawFrame = value; }
        public short DrawTable { get => P.DrawTable; set => P.DrawTable = value; }
        public short DrawVertices { get => P.DrawVertices; set => P.DrawVertices = value; }
        public double FrameWidth { get => P.FrameWidth; set => P.FrameWidth = value; }
        public int SortIndex { get => P.SortIndex; set => P.SortIndex = value; }
        public int StartIndex { get => P.StartIndex; set => P.StartIndex = value; }
        public int StartIndexOffset => P.StartIndexOffset;
        public int VertexCount => P.Vertices.Count;
        public void GetVertex(int iIndex, out double dX, out double dY) { dX = P.Vertices[iIndex][0]; dY = P.Vertices[iIndex][1]; }
        /// <summary>Inserts a vertex after iIndex, halfway to the next one.</summary>
        public void AddVertex(int iIndex)
        {
            var a = P.Vertices[iIndex]; var b = P.Vertices[(iIndex + 1) % P.Vertices.Count];
            P.Vertices.Insert(iIndex + 1, new[] { (a[0] + b[0]) / 2, (a[1] + b[1]) / 2 });
        }
        public void RemoveVertex(int iIndex) => P.Vertices.RemoveAt(iIndex);
        public void PickVertexPosition(int iIndex) { var p = C123Drawing.GetPoint("Vertex position"); if (p != null) P.Vertices[iIndex] = new[] { p[0], p[1] }; }
        public void PickStartIndexVertex()
        {
            var p = C123Drawing.GetPoint("Pick first vertex"); if (p == null) return;
            P.StartIndexOffset = Enumerable.Range(0, P.Vertices.Count).OrderBy(i => Math.Pow(P.Vertices[i][0] - p[0], 2) + Math.Pow(P.Vertices[i][1] - p[1], 2)).First();
        }
        public void PickOrigin() { var p = C123Drawing.GetPoint("Origin"); if (p != null) { P.OriginX = p[0]; P.OriginY = p[1]; } }
        public void PickOriginMultiple(string bstrIndices) { var cur = C123Yard.CurrentAreaProof; foreach (var i in Idx(bstrIndices)) { C123Yard.CurrentAreaProof = i; PickOrigin(); } C123Yard.CurrentAreaProof = cur; }
        public void PickPolyline()
        {
            var pts = C123Drawing.PickPolylinePoints("Select polyline");
            if (pts != null) { P.Vertices = pts.Select(p => new[] { p[0], p[1] }).ToList(); P.StartIndexOffset = 0; }
        }
        public void MoveFrame() => PickOrigin();
        static IEnumerable<int> Idx(string s) => s.Split(new[] { ',', ';', ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse);

        /// <summary>Area report: description, vertices numbered from StartIndex, area and perimeter.</summary>
        public void WriteToFile(string bstrFile) { using (var w = new StreamWriter(bstrFile)) Report(w, P); }
        public void WriteToFileMultiple(string bstrIndices, string bstrFile)
        {
            using (var w = new StreamWriter(bstrFile)) foreach (var i in Idx(bstrIndices)) Report(w, C123Yard.AreaProofs[i]);
        }
        static void Report(TextWriter w, C123AreaProofData p)
        {
            var inv = CultureInfo.InvariantCulture; string vf = "F" + p.VertexDecimals;
            w.WriteLine(p.Description);
            for (int i = 0; i < p.Vertices.Count; i++)
            {
                var v = p.Vertices[(i + p.StartIndexOffset) % p.Vertices.Count];
                w.WriteLine((p.StartIndex + i) + "\t" + v[0].ToString(vf, inv) + "\t" + v[1].ToString(vf, inv));
            }
            w.WriteLine(p.AreaValuePrefix + p.Area.ToString("F" + p.AreaValueDecimals, inv) + p.AreaValueSuffix);
            w.WriteLine(p.PerimeterValuePrefix + p.Perimeter.ToString("F" + p.PerimeterValueDecimals, inv) + p.PerimeterValueSuffix);
        }
    }

    public class Co123QSectMultiInsertClass : IQSectMultiInsert
    {
        // The application hands the dialog its list with the entry of the current position first; the dialog drops
        // that entry and sets the whole list again on OK.
        readonly List<(string Description, double Station)> list = new List<(string, double)> { ("", 0) };
        public int AxisIndex { get; set; } = -1;
        public int Surface0Index { get; set; } = -1;
        public int Surface1Index { get; set; } = -1;
        public short UseSurface1 { get; set; }
        public short Surface0Paralell { get; set; }
        public short Surface1Paralell { get; set; }
        public short FillRowsFirst { get; set; }
        public short RowColSize { get; set; } = 1;
        public double RowDistance { get; set; }
        public double ColumnDistance { get; set; }
        public double LeftWidth { get; set; }
        public double RightWidth { get; set; }
        public double Surface0ParalellDistance { get; set; }
        public double Surface1ParalellDistance { get; set; }
        public string Surface0BorderlineCode { get; set; } = "";
        public string Surface1BorderlineCode { get; set; } = "";
        public string Surface0ParalellBorderlineCode { get; set; } = "";
        public string Surface1ParalellBorderlineCode { get; set; } = "";
        public void ResetQSects() => list.Clear();
        public void AddQSect(string bstrDescription, double dStation) => list.Add((bstrDescription, dStation));
        public int GetQSectInsertCount() => list.Count;
        public void GetQSect(int iIndex, out double dStation, out string bstrDescription) { dStation = list[iIndex].Station; bstrDescription = list[iIndex].Description; }

        /// <summary>What the application does after the dialog: one cross section per listed station of the axis,
        /// with a terrain per chosen surface (borderline codes as given).</summary>
        public int Insert()
        {
            foreach (var q in list)
            {
                var s = new C123Section { Description = q.Description, AxisIndex = AxisIndex, QSStation = q.Station, VisibleStartStation = -LeftWidth, VisibleEndStation = RightWidth };
                s.Terrains.Add(new C123Terrain { Name = "TERR_0", Description = C123Yard.Surfaces.ElementAtOrDefault(Surface0Index) ?? "", Borderline = Surface0BorderlineCode, HasParallel = Surface0Paralell, ParallelDistance = Surface0ParalellDistance, ParallelBorderline = Surface0ParalellBorderlineCode });
                if (UseSurface1 != 0)
                    s.Terrains.Add(new C123Terrain { Name = "TERR_1", Description = C123Yard.Surfaces.ElementAtOrDefault(Surface1Index) ?? "", Borderline = Surface1BorderlineCode, HasParallel = Surface1Paralell, ParallelDistance = Surface1ParalellDistance, ParallelBorderline = Surface1ParalellBorderlineCode });
                C123Yard.Sections.Add(s);
            }
            return list.Count;
        }
    }

    /// <summary>Shared part of the label objects: block, attributes and placement as set by the dialog.</summary>
    public abstract class C123Labeller
    {
        protected string block;
        protected readonly List<(string Attr, Func<int, double[], double[], string> Value)> attrs = new List<(string, Func<int, double[], double[], string>)>();
        protected int offsetType; protected double off1, off2, off3, rotation;
        public void Reset() { block = null; attrs.Clear(); offsetType = 0; off1 = off2 = off3 = rotation = 0; ResetSource(); }
        protected abstract void ResetSource();
        public void SetBlock(string bstrBlock) => block = bstrBlock;
        public void SetDescr(string bstrAttr, string bstrValue) => attrs.Add((bstrAttr, (i, a, b) => bstrValue));
        public void SetOffset(int iType, double d1, double d2, double d3) { offsetType = iType; off1 = d1; off2 = d2; off3 = d3; }
        public void SetRotation(double dRotation) => rotation = dRotation;
        protected static string Fmt(string prefix, double v, int prec, string suffix) => prefix + v.ToString("F" + prec, CultureInfo.InvariantCulture) + suffix;
        /// <summary>Inserts one labelled block per place (point, direction point), turned by the rotation (radians).</summary>
        protected int Place(List<(double[] At, double[] Next)> places)
        {
            int n = 0;
            foreach (var p in places)
            {
                double ang = Math.Atan2(p.Next[1] - p.At[1], p.Next[0] - p.At[0]) + rotation;
                double dir = ang - rotation, z = p.At.Length > 2 ? p.At[2] : 0;
                // offset types: 1 dx, dy, dz; 2 along, across, dz; 3 along, across, slope
                double[] at = offsetType == 1 ? new[] { p.At[0] + off1, p.At[1] + off2, z + off3 }
                    : offsetType == 0 ? new[] { p.At[0], p.At[1], z }
                    : new[] { p.At[0] + off1 * Math.Cos(dir) - off2 * Math.Sin(dir), p.At[1] + off1 * Math.Sin(dir) + off2 * Math.Cos(dir), z + (offsetType == 3 ? Math.Abs(off2) * off3 : off3) };
                PlaceOne(at, ang, p.Next, n++);
            }
            return n;
        }
        protected void PlaceOne(double[] at, double angle, double[] other, int i)
            => C123Drawing.InsertBlock(block, at, angle, attrs.ToDictionary(a => a.Attr, a => a.Value(i, at, other)));
    }

    public class Co123AxisKoteClass : C123Labeller, IAxisKote
    {
        int axis = -1, align; double[] geometry = new double[0]; double spanStart = double.MinValue, spanEnd = double.MaxValue;
        readonly List<Func<C123Axis, List<double>>> sources = new List<Func<C123Axis, List<double>>>();
        protected override void ResetSource() { axis = -1; geometry = new double[0]; spanStart = double.MinValue; spanEnd = double.MaxValue; sources.Clear(); }
        public void SetAxisIndex(int iIndex) => axis = iIndex;
        public void SetGeometry(double[] arCoords) => geometry = arCoords ?? new double[0];
        /// <summary>Numeric attributes by the dialog's type codes: 2 x, 3 y, 4 road height, 5 station, 6 axis distance,
        /// 7/10 height over the axis, 9 label height, 11 road width, 12 edge height over the axis (cross slope).</summary>
        public void SetNumericAttr(int iType, string bstrAttr, string bstrPrefix, string bstrSuffix, int iPrecision)
            => attrs.Add((bstrAttr, (i, at, axisPt) =>
            {
                int side = at[4] >= 0 ? 0 : 1;
                double w = Axis.WidthAt(side, at[3]);
                double v = iType == 2 ? at[0] : iType == 3 ? at[1] : iType == 4 ? axisPt[2] : iType == 5 ? at[3] : iType == 6 ? Math.Abs(at[4])
                    : iType == 9 ? at[2] : iType == 11 ? w : iType == 12 ? w * SlopeAt(Axis.Slopes[side], at[3]) / 100 : at[2] - axisPt[2];
                return Fmt(bstrPrefix, v, iPrecision, bstrSuffix);
            }));
        static double SlopeAt(List<C123Vertex> l, double sta) => l.Count == 0 ? 0 : l.LastOrDefault(v => v.Station <= sta + 1e-9)?.Value ?? l[0].Value;
        public void SetDescrAttribute(string bstrAttr, string bstrPrefix, string bstrSuffix, int iStart) => attrs.Add((bstrAttr, (i, a, b) => bstrPrefix + (iStart + i) + bstrSuffix));
        public void SetActiveSpan(double dStart, double dEnd) { spanStart = dStart; spanEnd = dEnd; }
        public void SetAlignToRoadHeight(int bAlign) => align = bAlign;
        C123Axis Axis => C123Yard.Axes[axis];
        List<double> Geo() => Enumerable.Range(0, geometry.Length / 3).Select(i => Axis.StationOf(geometry[3 * i], geometry[3 * i + 1], out _)).ToList();
        public void UseGeometryVertices() => sources.Add(a => Geo());
        public void UseGeometryInterval(double dInterval) => sources.Add(a => { var g = Geo(); return Every(g.Count == 0 ? 0 : g.Min(), g.Count == 0 ? -1 : g.Max(), dInterval); });
        public void UseAxisInterval(double dInterval) => sources.Add(a => Every(a.StartStation, a.EndStation, dInterval));
        public void UseAxisPoints() => sources.Add(a => a.Points.Select(p => a.StationOf(p[0], p[1], out _)).ToList());
        public void UseQSects() => sources.Add(a => C123Yard.Sections.Where(s => !s.IsLSect && s.AxisIndex == axis).Select(s => s.QSStation).ToList());
        public void UseGradientPoints() => UseAxisPoints();
        public void UseAxisStations() => sources.Add(a => a.Widths.SelectMany(w => w).Select(v => v.Station).ToList());
        static List<double> Every(double from, double to, double step) { var l = new List<double>(); if (step > 0) for (double s = from; s <= to + 1e-9; s += step) l.Add(s); return l; }

        /// <summary>One label per station of the chosen sources inside the span, placed by the offset type (1 dx, dy, dz;
        /// 2 station, distance, dz; 3 station, distance, slope) on the axis (its height unless aligned otherwise).</summary>
        public int Go()
        {
            var a = Axis;
            var stations = sources.SelectMany(f => f(a)).Select(s => Math.Round(s, 6)).Distinct().OrderBy(s => s)
                .Where(s => s >= spanStart - 1e-9 && s <= spanEnd + 1e-9 && s >= a.StartStation - 1e-9 && s <= a.EndStation + 1e-9).ToList();
            int n = 0;
            foreach (var s0 in stations)
            {
                double s = offsetType >= 2 ? s0 + off1 : s0;
                var p = a.At(s); var q = a.At(Math.Min(s + 0.01, a.EndStation)); var o = a.At(Math.Max(s - 0.01, a.StartStation));
                double dx = q[0] - o[0], dy = q[1] - o[1], l = Math.Sqrt(dx * dx + dy * dy), ang = Math.Atan2(dy, dx);
                double z = align == 0 ? p[2] : 0, dist = offsetType >= 2 ? off2 : 0;
                double[] at = offsetType == 1 ? new[] { p[0] + off1, p[1] + off2, z + off3, s, 0 }
                    : new[] { p[0] - dy / l * dist, p[1] + dx / l * dist, z + (offsetType == 2 ? off3 : offsetType == 3 ? Math.Abs(dist) * off3 : 0), s, dist };
                PlaceOne(at, ang + rotation, p, n++);
            }
            return n;
        }
    }

    public class Co123PolySegClass : C123Labeller, IPolySeg
    {
        int part, element, turn;
        List<(double[], double[])> segs = new List<(double[], double[])>();
        protected override void ResetSource() { part = element = turn = 0; }
        public void SetSource(int iPart, int iElement, int iTurn) { part = iPart; element = iElement; turn = iTurn; }
        /// <summary>Numeric attribute of a segment: 2 length 2d, 3 length 3d, 4 slope (times the scale), 5 height difference
        /// (numAtType); sign 1 negates.</summary>
        public void SetNumericAttr(int iType, string bstrAttr, string bstrPrefix, string bstrSuffix, int iPrecision, int iSign, double dScale, double dCorrection)
            => attrs.Add((bstrAttr, (i, m, e) =>
            {
                double[] a = segs[i].Item1, b = segs[i].Item2;
                double dx = b[0] - a[0], dy = b[1] - a[1], dz = b[2] - a[2], l2 = Math.Sqrt(dx * dx + dy * dy);
                double v = iType == 3 ? Math.Sqrt(l2 * l2 + dz * dz) : iType == 4 ? (l2 == 0 ? 0 : dz / l2) * dScale : iType == 5 ? dz : l2;
                return Fmt(bstrPrefix, (iSign == 1 ? -1 : 1) * v + dCorrection, iPrecision, bstrSuffix);
            }));
        public void SetNumberingAttribute(string bstrAttr, string bstrPrefix, string bstrSuffix, int iStart) => attrs.Add((bstrAttr, (i, a, b) => bstrPrefix + (iStart + i) + bstrSuffix));
        public void SetSpecialAttribute(string bstrAttr, string bstrText) => attrs.Add((bstrAttr, (i, a, b) => bstrText));
        /// <summary>Picks a polyline and labels each segment at its middle (turn reverses the direction).</summary>
        public int Go()
        {
            var pts = C123Drawing.PickPolylinePoints("Select polyline");
            if (pts == null) return 0;
            if (turn != 0) pts.Reverse();
            segs = new List<(double[], double[])>();
            for (int i = 1; i < pts.Count; i++) segs.Add((pts[i - 1], pts[i]));
            // labels go to the segment middle, directed along the segment
            return Place(segs.Select(p => (new[] { (p.Item1[0] + p.Item2[0]) / 2, (p.Item1[1] + p.Item2[1]) / 2, (p.Item1[2] + p.Item2[2]) / 2 }, p.Item2)).ToList());
        }
    }
}
